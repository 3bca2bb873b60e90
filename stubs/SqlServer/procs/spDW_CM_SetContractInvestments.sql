-- Replaces the contract's planned costs with the quarter sums sent as <root><row><QUARTER/><PLAN_SUM/></row>...</root> (as
-- spDW_CM_GetContractInvestments returns them), split evenly over the quarter's months within the term; the contract's sum is the total.
-- No XML (NULL) leaves the plan as it is.
DELETE FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = @CONTRACT_ID AND @XML_DATA IS NOT NULL;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
q(quarter, total) AS (SELECT CAST(substr(row, instr(row, '<QUARTER>') + 9, instr(row, '</QUARTER>') - instr(row, '<QUARTER>') - 9) AS int),
  CASE WHEN instr(row, '<PLAN_SUM>') > 0 THEN CAST(substr(row, instr(row, '<PLAN_SUM>') + 10, instr(row, '</PLAN_SUM>') - instr(row, '<PLAN_SUM>') - 10) AS real) ELSE 0 END
  FROM r WHERE row IS NOT NULL AND instr(row, '<QUARTER>') > 0),
m(quarter, total, month, months) AS (SELECT quarter, total, (quarter - 1) * 3 + k.n,
    MIN(3, (SELECT CONTRACT_LENGTH FROM CM_Contract WHERE ID = @CONTRACT_ID) - (quarter - 1) * 3)
  FROM q, (SELECT 1 AS n UNION ALL SELECT 2 UNION ALL SELECT 3) k)
INSERT INTO CM_ContractBudgetPlan (CONTRACT_ID, MONTH_NUM, PLAN_SUM)
SELECT @CONTRACT_ID, month, round(total / months, 2) FROM m WHERE month - (quarter - 1) * 3 <= months;
UPDATE CM_Contract SET CONTRACT_SUM = (SELECT IFNULL(SUM(PLAN_SUM), 0) FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = @CONTRACT_ID)
WHERE ID = @CONTRACT_ID AND @XML_DATA IS NOT NULL;
