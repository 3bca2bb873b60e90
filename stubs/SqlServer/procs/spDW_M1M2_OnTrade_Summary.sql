-- Per working merchandiser (of a supervisor, or one merchandiser): route outlets, visits made (as last recalculated) and M1/M2 marks from @Date to @EndDate.
SELECT s.MerchName AS "M1",
  (SELECT COUNT(DISTINCT ro.OL_id) FROM SV_Routes r JOIN SV_RouteOutlets ro ON ro.Route_id = r.Route_id WHERE r.Merch_id = s.Merch_id) AS "ТТ в маршруте:int",
  (SELECT IFNULL(SUM(v.IsVisited), 0) FROM M1M2_Visit v WHERE v.Merch_id = s.Merch_id
     AND date(v.VisitDate) BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date))) AS "Визиты:int",
  (SELECT IFNULL(SUM(m.EvdaTraBSM), 0) FROM M1M2_Mark m WHERE m.Merch_id = s.Merch_id AND m.Date BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date))) AS "Отметки M1:int",
  (SELECT IFNULL(SUM(m.EvdaTraSD), 0) FROM M1M2_Mark m WHERE m.Merch_id = s.Merch_id AND m.Date BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date))) AS "Отметки M2:int"
  FROM tblSyncStatus s
 WHERE s.MerchStatus = 1 AND (@Supervisor_id IS NULL OR s.Supervisor_ID = @Supervisor_id) AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)
 ORDER BY s.MerchName;
