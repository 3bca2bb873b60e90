-- Replaces the contract's summary of investment indicators with the rows sent as <root><row><INDICATOR_ID/><VALUE/></row>...</root>;
-- no XML (NULL) clears it.
DELETE FROM CM_ContractIndicatorSummary WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0)
INSERT INTO CM_ContractIndicatorSummary (CONTRACT_ID, INDICATOR_ID, VALUE)
SELECT @CONTRACT_ID, CAST(substr(row, instr(row, '<INDICATOR_ID>') + 14, instr(row, '</INDICATOR_ID>') - instr(row, '<INDICATOR_ID>') - 14) AS int),
  CASE WHEN instr(row, '<VALUE>') > 0 THEN CAST(substr(row, instr(row, '<VALUE>') + 7, instr(row, '</VALUE>') - instr(row, '<VALUE>') - 7) AS real) END
FROM r WHERE row IS NOT NULL AND instr(row, '<INDICATOR_ID>') > 0;
