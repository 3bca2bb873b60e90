-- Daily plan of a supervisor's merchandisers for their PDAs: the outlets marked M1 on @ReportDate, replacing the day's plan.
DELETE FROM M1M2_DailyPlan WHERE Report_id = @ReportID AND Supervisor_id = @svID AND Date = date(@ReportDate);
INSERT INTO M1M2_DailyPlan (Report_id, Supervisor_id, Merch_id, OL_id, Date)
SELECT @ReportID, @svID, m.Merch_id, m.OL_id, m.Date FROM M1M2_Mark m JOIN tblSyncStatus s ON s.Merch_id = m.Merch_id
 WHERE s.Supervisor_ID = @svID AND m.Date = date(@ReportDate) AND m.EvdaTraBSM = 1;
