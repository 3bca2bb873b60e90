-- CAPEX in field summary: equipment standing at outlets of the region (@Region_ID) in the chosen POS groups
-- (@POSGroups, ids separated by commas), per POS group and, with @ShowTS = 1, per customer (TS): pieces, outlets, cost.
SELECT CASE WHEN @ShowTS = 1 THEN o.Cust_name END AS "CUST_NAME:nvarchar(100)", g.POSGroup_Name,
       COUNT(*) AS "QTY:int", COUNT(DISTINCT e.OL_id) AS "OUTLETS:int", SUM(e.Cost) AS "CAPEX:decimal(18,2)"
FROM CAPEX_Equipment e
JOIN CAPEX_Outlet o ON o.OL_id = e.OL_id
JOIN IPTR_POSGroup g ON g.POSGroup_ID = e.POSGroup_ID
WHERE o.Region_id = @Region_ID AND e.DateReturn IS NULL
  AND ',' || replace(@POSGroups, ' ', '') || ',' LIKE '%,' || e.POSGroup_ID || ',%'
GROUP BY CASE WHEN @ShowTS = 1 THEN o.Cust_name END, g.POSGroup_ID, g.POSGroup_Name
ORDER BY 1, g.POSGroup_ID;
