-- Page 6.1: the sales of the M3's (@DSM_ID) reps per day of the month of @ReportDate up to that date, with the month's
-- running total.
SELECT s.SaleDate AS "Дата:date", SUM(s.Volume) AS "Продажи, дал:decimal(12,2)",
       SUM(SUM(s.Volume)) OVER (ORDER BY s.SaleDate) AS "С начала месяца, дал:decimal(12,2)"
  FROM M3FSM_Sale s JOIN M3FSM_Rep r ON r.Rep_id = s.Rep_id
 WHERE r.DSM_ID = @DSM_ID AND s.SaleDate BETWEEN date(@ReportDate, 'start of month') AND date(@ReportDate)
 GROUP BY s.SaleDate ORDER BY s.SaleDate;
