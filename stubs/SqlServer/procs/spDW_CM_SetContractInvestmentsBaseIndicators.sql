-- Stores the base indicators sent as <root><row><INDICATOR_ID/><VALUE/></row>...</root> (as spDW_CM_GetContractBaseInvestmentIndicators
-- returns them): 2 target volume becomes the contract's volume plan; 1 (investments, the planned costs) and 3 (per dal) are computed.
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @XML_DATA
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(id, value) AS (SELECT CAST(substr(row, instr(row, '<INDICATOR_ID>') + 14, instr(row, '</INDICATOR_ID>') - instr(row, '<INDICATOR_ID>') - 14) AS int),
  CAST(substr(row, instr(row, '<VALUE>') + 7, instr(row, '</VALUE>') - instr(row, '<VALUE>') - 7) AS real)
  FROM r WHERE row IS NOT NULL AND instr(row, '<INDICATOR_ID>') > 0 AND instr(row, '<VALUE>') > 0)
UPDATE CM_Contract SET VOLUME_PLAN = IFNULL((SELECT value FROM v WHERE id = 2), VOLUME_PLAN) WHERE ID = @CONTRACT_ID;
