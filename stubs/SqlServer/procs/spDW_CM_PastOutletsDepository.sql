-- Equipment held by the contract's promotional outlets (or, for an unsaved contract, the outlets of @ClientOutletsList).
SELECT o.OL_ID, o.OL_NAME, e.EQUIPMENT, e.QTY AS "QTY:int", e.INSTALLED AS "INSTALLED:datetime"
FROM CM_OutletEquipment e JOIN CM_Outlet o ON o.OL_ID = e.OL_ID
WHERE o.OL_ID IN (SELECT OL_ID FROM CM_ContractOutlet WHERE CONTRACT_ID = @CONTRACT_ID AND IS_CONTROL = 0)
   OR (IFNULL(@CONTRACT_ID, 0) <= 0 AND ',' || replace(IFNULL(@ClientOutletsList, ''), ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%')
ORDER BY o.OL_NAME, e.EQUIPMENT;
