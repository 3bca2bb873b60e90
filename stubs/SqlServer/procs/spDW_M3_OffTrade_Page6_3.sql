-- Page 6.3: rating of the M3's (@DSM_ID) reps (M1) by plan execution in the month of @ReportDate, sales up to that date.
WITH p AS (SELECT r.Rep_id, r.RepName, SUM(p.PlanVolume) AS PlanVolume FROM M3FSM_Rep r
             JOIN M3FSM_Plan p ON p.Rep_id = r.Rep_id AND p.Month = date(@ReportDate, 'start of month')
            WHERE r.DSM_ID = @DSM_ID GROUP BY r.Rep_id, r.RepName),
     f AS (SELECT Rep_id, SUM(Volume) AS Volume FROM M3FSM_Sale
            WHERE SaleDate BETWEEN date(@ReportDate, 'start of month') AND date(@ReportDate) GROUP BY Rep_id),
     x AS (SELECT p.RepName, p.PlanVolume, IFNULL(f.Volume, 0) AS Volume, ROUND(IFNULL(f.Volume, 0) * 100.0 / p.PlanVolume, 1) AS Pct
             FROM p LEFT JOIN f ON f.Rep_id = p.Rep_id)
SELECT RANK() OVER (ORDER BY Pct DESC) AS "Место:int", RepName AS "M1", PlanVolume AS "План, дал:decimal(12,2)",
       Volume AS "Факт, дал:decimal(12,2)", Pct AS "Выполнение, %:decimal(6,1)"
  FROM x ORDER BY Pct DESC, RepName;
