-- The five outlets of the supervisor's off-trade M1s with the lowest share of planned visits made (1st of the month of @Date to @Date).
SELECT v.OL_id AS "Код ТТ:bigint", ol.OLName AS "Название", ol.OLAddress AS "Адрес", s.MerchName AS "М1",
       COUNT(*) AS "План:int", SUM(v.IsVisited) AS "Визиты:int", ROUND(100.0 * SUM(v.IsVisited) / COUNT(*), 2) AS "% визитов:float"
  FROM SV_Visits v
  JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
  JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
  JOIN SV_Outlets ol ON ol.OL_id = v.OL_id
 WHERE s.Supervisor_ID = @Supervisor_id AND date(v.VisitDate) BETWEEN date(@Date, 'start of month') AND date(@Date)
 GROUP BY v.OL_id, ol.OLName, ol.OLAddress, s.MerchName
 ORDER BY 1.0 * SUM(v.IsVisited) / COUNT(*), v.OL_id
 LIMIT 5;
