-- The conditions tree with the contract's values, and whether SKUs may be added (on every row).
SELECT k.ID, k.PARENT_ID, k.NAME, cc.VALUE, IFNULL(c.ALLOW_ADD_SKU, 0) AS "ALLOW_ADD_SKU:bit"
FROM CM_Condition k LEFT JOIN CM_ContractCondition cc ON cc.CONDITION_ID = k.ID AND cc.CONTRACT_ID = @CONTRACT_ID
LEFT JOIN CM_Contract c ON c.ID = @CONTRACT_ID
ORDER BY k.ID;
