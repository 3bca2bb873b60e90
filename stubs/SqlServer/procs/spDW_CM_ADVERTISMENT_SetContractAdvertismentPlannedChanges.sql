-- Replaces the contract's planned medium changes with the rows sent as <root><row><MEDIUM_ID/><PLANNED_DATE/><DESCRIPTION/></row>...</root>.
DELETE FROM CM_ContractAdvertChange WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @ADVERTISMENT_CHANGES_LIST
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0)
INSERT INTO CM_ContractAdvertChange (CONTRACT_ID, MEDIUM_ID, PLANNED_DATE, DESCRIPTION)
SELECT @CONTRACT_ID, CAST(substr(row, instr(row, '<MEDIUM_ID>') + 11, instr(row, '</MEDIUM_ID>') - instr(row, '<MEDIUM_ID>') - 11) AS int),
  CASE WHEN instr(row, '<PLANNED_DATE>') > 0 THEN substr(row, instr(row, '<PLANNED_DATE>') + 14, 10) END,
  CASE WHEN instr(row, '<DESCRIPTION>') > 0 THEN replace(replace(replace(substr(row, instr(row, '<DESCRIPTION>') + 13,
    instr(row, '</DESCRIPTION>') - instr(row, '<DESCRIPTION>') - 13), '&lt;', '<'), '&gt;', '>'), '&amp;', '&') END
FROM r WHERE row IS NOT NULL AND instr(row, '<MEDIUM_ID>') > 0;
