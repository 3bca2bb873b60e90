-- Distributors serving the outlets (of channel @CHANNEL_ID; 0 = all) in @ClientOutletsList, or the client's outlets when no list is sent.
SELECT d.Distr_id AS DISTR_ID, d.DistrName AS DISTRIBUTOR, COUNT(*) AS "OUTLETS_COUNT:int"
FROM CM_Outlet o JOIN CCM_OutletInfo i ON i.OL_ID = o.OL_ID JOIN DW_Distributor d ON d.Distr_id = i.DISTR_ID
WHERE (IFNULL(@CHANNEL_ID, 0) = 0 OR o.CHANNEL_ID = @CHANNEL_ID)
  AND CASE WHEN @ClientOutletsList IS NULL THEN o.CLIENT_ID = @CLIENT_ID
           ELSE ',' || REPLACE(@ClientOutletsList, ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%' END
GROUP BY d.Distr_id, d.DistrName ORDER BY 3 DESC, 2;
