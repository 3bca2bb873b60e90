-- Number of outlets by outlet type among the outlets in @ClientOutletsList, or among the client's outlets when no list is sent.
SELECT IFNULL(i.OUTLET_TYPE, '-') AS OUTLET_TYPE, COUNT(*) AS "OUTLETS_COUNT:int"
FROM CM_Outlet o LEFT JOIN CCM_OutletInfo i ON i.OL_ID = o.OL_ID
WHERE CASE WHEN @ClientOutletsList IS NULL THEN o.CLIENT_ID = @CLIENT_ID
           ELSE ',' || REPLACE(@ClientOutletsList, ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%' END
GROUP BY 1 ORDER BY 2 DESC, 1;
