-- Replaces the contract's planned activities with the rows sent as <root><row><ACTIVITY_ID/><MONTH_NUM/><EVENTS/></row>...</root>;
-- months outside the contract's term and rows without events are not kept.
DELETE FROM CM_ContractPlannedPromo WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @ADVERTISMENT_PLANNEDACTIVITY
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(activity, month, events) AS (SELECT CAST(substr(row, instr(row, '<ACTIVITY_ID>') + 13, instr(row, '</ACTIVITY_ID>') - instr(row, '<ACTIVITY_ID>') - 13) AS int),
  CAST(substr(row, instr(row, '<MONTH_NUM>') + 11, instr(row, '</MONTH_NUM>') - instr(row, '<MONTH_NUM>') - 11) AS int),
  CASE WHEN instr(row, '<EVENTS>') > 0 THEN CAST(substr(row, instr(row, '<EVENTS>') + 8, instr(row, '</EVENTS>') - instr(row, '<EVENTS>') - 8) AS int) ELSE 0 END
  FROM r WHERE row IS NOT NULL AND instr(row, '<ACTIVITY_ID>') > 0 AND instr(row, '<MONTH_NUM>') > 0)
INSERT INTO CM_ContractPlannedPromo (CONTRACT_ID, ACTIVITY_ID, MONTH_NUM, EVENTS)
SELECT @CONTRACT_ID, activity, month, events FROM v
WHERE events > 0 AND month BETWEEN 1 AND (SELECT CONTRACT_LENGTH FROM CM_Contract WHERE ID = @CONTRACT_ID);
