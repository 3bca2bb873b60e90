-- Replaces the contract's volume terms by SKU with the rows sent as <root><row><SKU_NAME/><MONTH_DAL/></row>...</root>; a contract
-- that does not allow adding SKUs keeps only the SKUs it already had. Returns the terms kept.
DROP TABLE IF EXISTS #cm_old_terms;
CREATE TABLE #cm_old_terms AS SELECT SKU_NAME FROM CM_ContractVolumeTerm WHERE CONTRACT_ID = @CONTRACT_ID;
DELETE FROM CM_ContractVolumeTerm WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(sku, dal) AS (SELECT replace(replace(replace(substr(row, instr(row, '<SKU_NAME>') + 10, instr(row, '</SKU_NAME>') - instr(row, '<SKU_NAME>') - 10),
    '&lt;', '<'), '&gt;', '>'), '&amp;', '&'),
  CASE WHEN instr(row, '<MONTH_DAL>') > 0 THEN CAST(substr(row, instr(row, '<MONTH_DAL>') + 11, instr(row, '</MONTH_DAL>') - instr(row, '<MONTH_DAL>') - 11) AS real) ELSE 0 END
  FROM r WHERE row IS NOT NULL AND instr(row, '<SKU_NAME>') > 0)
INSERT INTO CM_ContractVolumeTerm (CONTRACT_ID, SKU_NAME, MONTH_DAL)
SELECT @CONTRACT_ID, sku, dal FROM v
WHERE IFNULL((SELECT ALLOW_ADD_SKU FROM CM_Contract WHERE ID = @CONTRACT_ID), 0) = 1 OR sku IN (SELECT SKU_NAME FROM #cm_old_terms);
DROP TABLE #cm_old_terms;
SELECT SKU_NAME, MONTH_DAL FROM CM_ContractVolumeTerm WHERE CONTRACT_ID = @CONTRACT_ID ORDER BY SKU_NAME;
