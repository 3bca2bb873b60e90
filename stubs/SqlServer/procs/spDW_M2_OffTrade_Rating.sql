-- Rating of the supervisor's off-trade M1s by the share of planned visits made (1st of the month of @Date to @Date), best first.
SELECT s.MerchName AS "М1", ROUND(100.0 * SUM(v.IsVisited) / COUNT(*), 2) AS "% визитов:float"
  FROM SV_Visits v
  JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
  JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
 WHERE s.Supervisor_ID = @Supervisor_id AND date(v.VisitDate) BETWEEN date(@Date, 'start of month') AND date(@Date)
 GROUP BY s.Merch_id, s.MerchName
 ORDER BY 2 DESC, s.MerchName;
