-- The competitors' contracts with the contract's client, with the days they still run after the contract's planned sign date.
SELECT cc.BRAND_ID, b.NAME AS BRAND_NAME, cc.CONTRACT_END AS "CONTRACT_END:datetime", cc.BONUS_SUM, cc.DESCRIPTION,
       MAX(0, CAST(julianday(cc.CONTRACT_END) - julianday(c.PLANNED_SIGN_DATE) AS int)) AS "DAYS_OVERLAP:int"
FROM CM_ConcurrentContract cc JOIN CM_ConcurrentBrand b ON b.ID = cc.BRAND_ID JOIN CM_Contract c ON c.ID = cc.CONTRACT_ID
WHERE cc.CONTRACT_ID = @CONTRACT_ID ORDER BY b.NAME;
