-- The supervisor's off-trade M1s, three rows each (visits, effective visits, order volume: plan and fact from the 1st of the month of
-- @Date to @Date; the volume plan is the same days of the previous month). RowNum numbers the M1s, so an M1's rows share it.
WITH m AS (SELECT s.Merch_id, s.MerchName, DENSE_RANK() OVER (ORDER BY s.MerchName) AS RowNum FROM tblSyncStatus s
             JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
            WHERE s.Supervisor_ID = @Supervisor_id AND s.MerchStatus = 1),
 v AS (SELECT m.Merch_id, COUNT(v.Visit_id) AS plan, IFNULL(SUM(v.IsVisited), 0) AS done, IFNULL(SUM(v.IsVisited * v.IsEffective), 0) AS eff
         FROM m LEFT JOIN SV_Visits v ON v.Merch_id = m.Merch_id AND date(v.VisitDate) BETWEEN date(@Date, 'start of month') AND date(@Date)
        GROUP BY m.Merch_id),
 s AS (SELECT m.Merch_id,
              (SELECT IFNULL(SUM(SalesInCount), 0) FROM SV_OutletSales o WHERE o.Merch_id = m.Merch_id
                  AND date(o.Date) BETWEEN date(@Date, 'start of month', '-1 month') AND date(@Date, '-1 month')) AS plan,
              (SELECT IFNULL(SUM(SalesInCount), 0) FROM SV_OutletSales o WHERE o.Merch_id = m.Merch_id
                  AND date(o.Date) BETWEEN date(@Date, 'start of month') AND date(@Date)) AS fact
         FROM m),
 r AS (SELECT m.RowNum, m.MerchName, 1 AS k, 'Визиты' AS Ind, v.plan AS plan, v.done AS fact FROM m JOIN v ON v.Merch_id = m.Merch_id
       UNION ALL SELECT m.RowNum, m.MerchName, 2, 'Эффективные визиты', v.plan, v.eff FROM m JOIN v ON v.Merch_id = m.Merch_id
       UNION ALL SELECT m.RowNum, m.MerchName, 3, 'Заказ, дал', ROUND(s.plan, 2), ROUND(s.fact, 2) FROM m JOIN s ON s.Merch_id = m.Merch_id)
SELECT RowNum AS "RowNum:int", MerchName AS "М1", Ind AS "Показатель", plan AS "План:float", fact AS "Факт:float",
       CASE WHEN plan > 0 THEN ROUND(100.0 * fact / plan, 2) END AS "Процент:float"
  FROM r ORDER BY RowNum, k;
