-- Replaces the competitors' contracts of the contract with the rows sent as <root><row><BRAND_ID/><CONTRACT_END/><BONUS_SUM/><DESCRIPTION/></row>...</root>.
DELETE FROM CM_ConcurrentContract WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0)
INSERT INTO CM_ConcurrentContract (CONTRACT_ID, BRAND_ID, CONTRACT_END, BONUS_SUM, DESCRIPTION)
SELECT @CONTRACT_ID, CAST(substr(row, instr(row, '<BRAND_ID>') + 10, instr(row, '</BRAND_ID>') - instr(row, '<BRAND_ID>') - 10) AS int),
  CASE WHEN instr(row, '<CONTRACT_END>') > 0 THEN substr(row, instr(row, '<CONTRACT_END>') + 14, 10) END,
  CASE WHEN instr(row, '<BONUS_SUM>') > 0 THEN CAST(substr(row, instr(row, '<BONUS_SUM>') + 11, instr(row, '</BONUS_SUM>') - instr(row, '<BONUS_SUM>') - 11) AS real) ELSE 0 END,
  CASE WHEN instr(row, '<DESCRIPTION>') > 0 THEN replace(replace(replace(substr(row, instr(row, '<DESCRIPTION>') + 13,
    instr(row, '</DESCRIPTION>') - instr(row, '<DESCRIPTION>') - 13), '&lt;', '<'), '&gt;', '>'), '&amp;', '&') END
FROM r WHERE row IS NOT NULL AND instr(row, '<BRAND_ID>') > 0;
