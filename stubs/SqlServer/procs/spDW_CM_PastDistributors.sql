-- Distributors that supplied the contract's promotional outlets (or, for an unsaved contract, the outlets of @ClientOutletsList) of
-- channel @CHANNEL_ID: outlets supplied, dal delivered and the last delivery.
SELECT d.Distr_id AS DISTR_ID, d.DistrName AS DISTR_NAME, COUNT(DISTINCT od.OL_ID) AS "OUTLETS:int", SUM(od.DAL) AS "DAL:decimal(12,2)",
       MAX(od.LAST_DELIVERY) AS "LAST_DELIVERY:datetime"
FROM CM_OutletDistributor od JOIN CM_Outlet o ON o.OL_ID = od.OL_ID JOIN DW_Distributor d ON d.Distr_id = od.DISTR_ID
WHERE (@CHANNEL_ID IS NULL OR @CHANNEL_ID = 0 OR o.CHANNEL_ID = @CHANNEL_ID)
  AND (o.OL_ID IN (SELECT OL_ID FROM CM_ContractOutlet WHERE CONTRACT_ID = @CONTRACT_ID AND IS_CONTROL = 0)
       OR (IFNULL(@CONTRACT_ID, 0) <= 0 AND ',' || replace(IFNULL(@ClientOutletsList, ''), ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%'))
GROUP BY d.Distr_id, d.DistrName ORDER BY d.DistrName;
