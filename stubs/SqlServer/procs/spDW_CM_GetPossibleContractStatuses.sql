-- Statuses the contract may move to from @CURRENT_STATE.
SELECT s.ID, s.NAME FROM CM_StatusTransition t JOIN CM_ContractStatus s ON s.ID = t.TO_ID
WHERE t.FROM_ID = @CURRENT_STATE AND EXISTS (SELECT 1 FROM CM_Contract WHERE ID = @CONTRACT_ID)
ORDER BY s.ID;
