-- dbo.spSW_ReCalculateData: recomputes the monthly execution and the M1/M2 report's visits from the visits of @monthCount months from the month of @RecalcDate.
DELETE FROM EVDATRA_Execution WHERE MonthID >= CAST(strftime('%Y%m', @RecalcDate) AS int)
 AND MonthID < CAST(strftime('%Y%m', date(@RecalcDate, 'start of month', '+' || @monthCount || ' months')) AS int);
INSERT INTO EVDATRA_Execution
SELECT CAST(strftime('%Y%m', VisitDate) AS int), Region_id, KPI_ID, COUNT(DISTINCT OL_id), COUNT(*), SUM(Done)
FROM EVDATRA_Visit WHERE VisitDate >= date(@RecalcDate, 'start of month') AND VisitDate < date(@RecalcDate, 'start of month', '+' || @monthCount || ' months')
GROUP BY 1, Region_id, KPI_ID;
DELETE FROM M1M2_Visit WHERE VisitDate >= date(@RecalcDate, 'start of month') AND VisitDate < date(@RecalcDate, 'start of month', '+' || @monthCount || ' months');
INSERT INTO M1M2_Visit
SELECT Merch_id, OL_id, date(VisitDate), IsVisited FROM SV_Visits
WHERE date(VisitDate) >= date(@RecalcDate, 'start of month') AND date(VisitDate) < date(@RecalcDate, 'start of month', '+' || @monthCount || ' months');
