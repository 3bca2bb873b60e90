-- Replaces the contract's expenses plan with the rows sent as <root><row><EXPENSE_NAME/><MONTH_NUM/><EXPENSE_SUM/></row>...</root>; rows
-- without a name or sum are not kept. Returns the plan's total by month of the term.
DELETE FROM CM_ContractExpense WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @EXPENSES_LIST_XML
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(name, month, total) AS (SELECT replace(replace(replace(substr(row, instr(row, '<EXPENSE_NAME>') + 14, instr(row, '</EXPENSE_NAME>') - instr(row, '<EXPENSE_NAME>') - 14),
    '&lt;', '<'), '&gt;', '>'), '&amp;', '&'),
  CASE WHEN instr(row, '<MONTH_NUM>') > 0 THEN CAST(substr(row, instr(row, '<MONTH_NUM>') + 11, instr(row, '</MONTH_NUM>') - instr(row, '<MONTH_NUM>') - 11) AS int) ELSE 1 END,
  CASE WHEN instr(row, '<EXPENSE_SUM>') > 0 THEN CAST(substr(row, instr(row, '<EXPENSE_SUM>') + 13, instr(row, '</EXPENSE_SUM>') - instr(row, '<EXPENSE_SUM>') - 13) AS real) ELSE 0 END
  FROM r WHERE row IS NOT NULL AND instr(row, '<EXPENSE_NAME>') > 0)
INSERT INTO CM_ContractExpense (CONTRACT_ID, EXPENSE_NAME, MONTH_NUM, EXPENSE_SUM)
SELECT @CONTRACT_ID, name, month, total FROM v WHERE name <> '' AND total <> 0;
SELECT MONTH_NUM, SUM(EXPENSE_SUM) AS "EXPENSE_SUM:decimal(12,2)" FROM CM_ContractExpense WHERE CONTRACT_ID = @CONTRACT_ID
GROUP BY MONTH_NUM ORDER BY MONTH_NUM;
