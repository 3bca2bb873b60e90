-- EVDATRA.PIVOT_MONTHS_GetList: the years (Y) and months (M) that hold visits.
SELECT DISTINCT CAST(strftime('%Y', VisitDate) AS int) AS "Y:int", CAST(strftime('%m', VisitDate) AS int) AS "M:int"
FROM EVDATRA_Visit ORDER BY 1, 2;
