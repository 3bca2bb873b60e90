-- Per working merchandiser of a supervisor: visits planned from @DateFrom to @DateTo, visits made and the share made.
SELECT s.MerchName AS "M1", COUNT(v.Visit_id) AS "План визитов:int", IFNULL(SUM(v.IsVisited), 0) AS "Визиты:int",
       ROUND(100.0 * IFNULL(SUM(v.IsVisited), 0) / MAX(COUNT(v.Visit_id), 1), 1) AS "Выполнение, %:float"
  FROM tblSyncStatus s JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
  LEFT JOIN SV_Visits v ON v.Merch_id = s.Merch_id AND date(v.VisitDate) BETWEEN date(@DateFrom) AND date(@DateTo)
 WHERE s.MerchStatus = 1 AND s.Supervisor_ID = @SPV_ID
 GROUP BY s.Merch_id, s.MerchName ORDER BY s.MerchName;
