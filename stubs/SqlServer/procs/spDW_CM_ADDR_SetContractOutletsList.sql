-- Adds and removes the contract's outlets (comma-separated OL_IDs) in its promotional list or control group; returns the outlets now listed there.
WITH RECURSIVE ins(id, rest) AS (SELECT NULL, IFNULL(@OUTLETS_TO_INSERT, '') || ','
  UNION ALL SELECT substr(rest, 1, instr(rest, ',') - 1), substr(rest, instr(rest, ',') + 1) FROM ins WHERE rest <> '')
INSERT INTO CM_ContractOutlet (CONTRACT_ID, OL_ID, IS_CONTROL)
SELECT DISTINCT @CONTRACT_ID, CAST(id AS int), IFNULL(@IS_CONTROL, 0) FROM ins
WHERE id <> '' AND NOT EXISTS (SELECT 1 FROM CM_ContractOutlet WHERE CONTRACT_ID = @CONTRACT_ID AND OL_ID = CAST(id AS int));
DELETE FROM CM_ContractOutlet WHERE CONTRACT_ID = @CONTRACT_ID AND IS_CONTROL = IFNULL(@IS_CONTROL, 0)
  AND ',' || IFNULL(@OUTLETS_TO_DELETE, '') || ',' LIKE '%,' || OL_ID || ',%';
SELECT COUNT(*) AS "Cnt:int" FROM CM_ContractOutlet WHERE CONTRACT_ID = @CONTRACT_ID AND IS_CONTROL = IFNULL(@IS_CONTROL, 0);
