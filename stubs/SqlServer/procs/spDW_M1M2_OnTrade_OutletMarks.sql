-- Per route outlet of the working merchandisers (of a supervisor, or one merchandiser): visits made (as last recalculated) and M1/M2 marks from @Date to @EndDate.
SELECT s.MerchName AS "M1", o.OLName AS "ТТ",
  (SELECT IFNULL(SUM(v.IsVisited), 0) FROM M1M2_Visit v WHERE v.Merch_id = s.Merch_id AND v.OL_id = o.OL_id
     AND v.VisitDate BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date))) AS "Визиты:int",
  (SELECT IFNULL(SUM(m.EvdaTraBSM), 0) FROM M1M2_Mark m WHERE m.Merch_id = s.Merch_id AND m.OL_id = o.OL_id
     AND m.Date BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date))) AS "Отметки M1:int",
  (SELECT IFNULL(SUM(m.EvdaTraSD), 0) FROM M1M2_Mark m WHERE m.Merch_id = s.Merch_id AND m.OL_id = o.OL_id
     AND m.Date BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date))) AS "Отметки M2:int"
  FROM tblSyncStatus s JOIN SV_Routes r ON r.Merch_id = s.Merch_id
  JOIN (SELECT DISTINCT Route_id, OL_id FROM SV_RouteOutlets) ro ON ro.Route_id = r.Route_id
  JOIN SV_Outlets o ON o.OL_id = ro.OL_id
 WHERE s.MerchStatus = 1 AND (@Supervisor_id IS NULL OR s.Supervisor_ID = @Supervisor_id) AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)
 ORDER BY s.MerchName, o.OLName;
