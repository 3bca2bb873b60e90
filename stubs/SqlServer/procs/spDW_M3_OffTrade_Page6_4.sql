-- Page 6.4: rating of the products of the M3's (@DSM_ID) reps by plan execution in the month of @ReportDate, sales up
-- to that date.
WITH p AS (SELECT p.Product, SUM(p.PlanVolume) AS PlanVolume FROM M3FSM_Rep r
             JOIN M3FSM_Plan p ON p.Rep_id = r.Rep_id AND p.Month = date(@ReportDate, 'start of month')
            WHERE r.DSM_ID = @DSM_ID GROUP BY p.Product),
     f AS (SELECT s.Product, SUM(s.Volume) AS Volume FROM M3FSM_Sale s JOIN M3FSM_Rep r ON r.Rep_id = s.Rep_id
            WHERE r.DSM_ID = @DSM_ID AND s.SaleDate BETWEEN date(@ReportDate, 'start of month') AND date(@ReportDate)
            GROUP BY s.Product),
     x AS (SELECT p.Product, p.PlanVolume, IFNULL(f.Volume, 0) AS Volume, ROUND(IFNULL(f.Volume, 0) * 100.0 / p.PlanVolume, 1) AS Pct
             FROM p LEFT JOIN f ON f.Product = p.Product)
SELECT RANK() OVER (ORDER BY Pct DESC) AS "Место:int", Product AS "Продукция", PlanVolume AS "План, дал:decimal(12,2)",
       Volume AS "Факт, дал:decimal(12,2)", Pct AS "Выполнение, %:decimal(6,1)"
  FROM x ORDER BY Pct DESC, Product;
