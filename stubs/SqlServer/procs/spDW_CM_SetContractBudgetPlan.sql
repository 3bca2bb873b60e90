-- Replaces the contract's planned costs with the rows sent as <root><row><MONTH_NUM/><PLAN_SUM/></row>...</root>; the contract's sum is their total.
DELETE FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0)
INSERT INTO CM_ContractBudgetPlan (CONTRACT_ID, MONTH_NUM, PLAN_SUM)
SELECT @CONTRACT_ID, CAST(substr(row, instr(row, '<MONTH_NUM>') + 11, instr(row, '</MONTH_NUM>') - instr(row, '<MONTH_NUM>') - 11) AS int),
  CASE WHEN instr(row, '<PLAN_SUM>') > 0 THEN CAST(substr(row, instr(row, '<PLAN_SUM>') + 10, instr(row, '</PLAN_SUM>') - instr(row, '<PLAN_SUM>') - 10) AS real) ELSE 0 END
FROM r WHERE row IS NOT NULL AND instr(row, '<MONTH_NUM>') > 0;
UPDATE CM_Contract SET CONTRACT_SUM = (SELECT IFNULL(SUM(PLAN_SUM), 0) FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = @CONTRACT_ID) WHERE ID = @CONTRACT_ID;
