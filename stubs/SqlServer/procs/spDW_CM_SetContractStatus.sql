-- Moves the contract to a status its current status allows; returns the number of contracts changed (0: not allowed).
UPDATE CM_Contract SET STATUS_ID = @CONTRACT_STATUS_ID
WHERE ID = @CONTRACT_ID AND EXISTS (SELECT 1 FROM CM_StatusTransition WHERE FROM_ID = CM_Contract.STATUS_ID AND TO_ID = @CONTRACT_STATUS_ID);
SELECT changes() AS "Changed:int";
