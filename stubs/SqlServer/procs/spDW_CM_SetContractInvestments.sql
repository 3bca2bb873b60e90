-- Replaces the contract's saved indicator plans with the monthly plans of the rows sent whose plan is entered (IS_EDITABLE 1 or 3),
-- as spDW_CM_GetContractInvestments returns them: <root><row><INDICATOR_ID/><IS_EDITABLE/>...<PERIOD_PLANn/>...</row>...</root>,
-- for each month of the term (a month sent without a plan is 0). No XML (NULL) leaves the plans as they are.
DELETE FROM CM_ContractIndicatorPlan WHERE CONTRACT_ID = @CONTRACT_ID AND @XML_DATA IS NOT NULL;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(row, id) AS (SELECT row, CAST(substr(row, instr(row, '<INDICATOR_ID>') + 14, instr(row, '</INDICATOR_ID>') - instr(row, '<INDICATOR_ID>') - 14) AS int)
  FROM r WHERE row IS NOT NULL AND instr(row, '<INDICATOR_ID>') > 0 AND (instr(row, '<IS_EDITABLE>1<') > 0 OR instr(row, '<IS_EDITABLE>3<') > 0)),
m(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM m WHERE n < 60),
p(id, n, tag, row) AS (SELECT v.id, m.n, '<PERIOD_PLAN' || m.n || '>', v.row FROM v
  JOIN CM_Contract c ON c.ID = @CONTRACT_ID JOIN m ON m.n <= c.CONTRACT_LENGTH)
INSERT INTO CM_ContractIndicatorPlan (CONTRACT_ID, INDICATOR_ID, MONTH_NUM, PLAN_VALUE)
SELECT @CONTRACT_ID, id, n, CASE WHEN instr(row, tag) > 0
  THEN CAST(substr(row, instr(row, tag) + length(tag), instr(row, '</' || substr(tag, 2)) - instr(row, tag) - length(tag)) AS real) ELSE 0 END
FROM p;
