-- Average monthly beer sales (dal) by brand of the outlets in @ClientOutletsList, or of the client's outlets when no list is sent.
SELECT s.BRAND, round(SUM(s.DAL) * 1.0 / COUNT(DISTINCT s.MONTH), 2) AS "AVG_DAL:decimal(12,2)", COUNT(DISTINCT s.OL_ID) AS "OUTLETS:int"
FROM CCM_OutletSales s JOIN CM_Outlet o ON o.OL_ID = s.OL_ID
WHERE CASE WHEN @ClientOutletsList IS NULL THEN o.CLIENT_ID = @ClientID
           ELSE ',' || REPLACE(@ClientOutletsList, ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%' END
GROUP BY s.BRAND ORDER BY 2 DESC;
