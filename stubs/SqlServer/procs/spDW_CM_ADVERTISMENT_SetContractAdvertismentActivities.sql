-- Replaces the contract's advert activities with the rows sent as <root><row><ACTIVITY_ID/><EVENT_DATE/><COST/></row>...</root>.
DELETE FROM CM_ContractAdvertActivity WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @ADVERTISMENT_ACTIVITIES_LIST
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0)
INSERT INTO CM_ContractAdvertActivity (CONTRACT_ID, ACTIVITY_ID, EVENT_DATE, COST)
SELECT @CONTRACT_ID,
  CAST(substr(row, instr(row, '<ACTIVITY_ID>') + 13, instr(row, '</ACTIVITY_ID>') - instr(row, '<ACTIVITY_ID>') - 13) AS int),
  CASE WHEN instr(row, '<EVENT_DATE>') > 0 THEN substr(row, instr(row, '<EVENT_DATE>') + 12, 10) END,
  CASE WHEN instr(row, '<COST>') > 0 THEN CAST(substr(row, instr(row, '<COST>') + 6, instr(row, '</COST>') - instr(row, '<COST>') - 6) AS real) ELSE 0 END
FROM r WHERE row IS NOT NULL AND instr(row, '<ACTIVITY_ID>') > 0;
