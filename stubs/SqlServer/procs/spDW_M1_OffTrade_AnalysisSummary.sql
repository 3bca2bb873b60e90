-- Totals per off-trade M1 of the supervisor (or the one M1 @Merch_id) from the 1st of the month of @Date to @Date: routes, outlets, planned and made visits.
SELECT s.MerchName AS "М1", COUNT(DISTINCT v.Route_id) AS "Маршрутов:int", COUNT(DISTINCT v.OL_id) AS "ТТ:int",
       COUNT(*) AS "План визитов:int", SUM(v.IsVisited) AS "Визиты:int", ROUND(100.0 * SUM(v.IsVisited) / COUNT(*), 2) AS "% визитов:float"
  FROM tblSyncStatus s
  JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
  JOIN SV_Visits v ON v.Merch_id = s.Merch_id AND date(v.VisitDate) BETWEEN date(@Date, 'start of month') AND date(@Date)
 WHERE s.Supervisor_ID = @Supervisor_id AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)
 GROUP BY s.Merch_id, s.MerchName
 ORDER BY s.MerchName;
