-- The M2's plan of joint visits for the month of @Date with each of the supervisor's working off-trade M1s, and the visits each M1 made that month.
SELECT s.Merch_id AS "Merch_id:int", CAST(strftime('%Y%m', @Date) AS int) AS "MonthID:int", s.MerchName AS "М1",
       p.PlanVisits AS "PlanVisits:int", p.Comment AS "Comment",
       (SELECT COUNT(*) FROM SV_Visits v WHERE v.Merch_id = s.Merch_id AND v.IsVisited = 1 AND strftime('%Y%m', v.VisitDate) = strftime('%Y%m', @Date)) AS "Визиты:int"
  FROM tblSyncStatus s
  JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
  LEFT JOIN EVDATRA_M2Plan p ON p.Merch_id = s.Merch_id AND p.MonthID = CAST(strftime('%Y%m', @Date) AS int)
 WHERE s.Supervisor_ID = @Supervisor_id AND s.MerchStatus = 1
 ORDER BY s.MerchName;
