-- Past average monthly sales (dal) of the contract's promotional outlets, or of the outlets of @ClientOutletsList (comma-separated)
-- for an unsaved contract: by outlet (ID = OL_ID) for own beer; when @CONCURRENT_SALES is 1, by competitor's brand (ID = brand id)
-- as stored for the contract (0 when none).
SELECT o.OL_ID AS "ID:bigint", o.OL_NAME AS NAME, COUNT(s.MONTH) AS "MONTHS:int", round(IFNULL(AVG(s.DAL), 0), 2) AS "AVG_DAL:decimal(10,2)"
FROM CM_Outlet o LEFT JOIN CM_OutletMonthSale s ON s.OL_ID = o.OL_ID
WHERE IFNULL(@CONCURRENT_SALES, 0) = 0
  AND (o.OL_ID IN (SELECT OL_ID FROM CM_ContractOutlet WHERE CONTRACT_ID = @ID AND IS_CONTROL = 0)
       OR (IFNULL(@ID, 0) <= 0 AND ',' || replace(IFNULL(@ClientOutletsList, ''), ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%'))
GROUP BY o.OL_ID, o.OL_NAME
UNION ALL
SELECT b.ID, b.NAME, NULL, IFNULL(cs.AVG_DAL, 0)
FROM CM_ConcurrentBrand b LEFT JOIN CM_ContractConcurrentSales cs ON cs.BRAND_ID = b.ID AND cs.CONTRACT_ID = @ID
WHERE IFNULL(@CONCURRENT_SALES, 0) <> 0
ORDER BY 2;
