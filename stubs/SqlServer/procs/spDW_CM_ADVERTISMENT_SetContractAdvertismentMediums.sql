-- Replaces the contract's advert mediums with the rows sent as <root><row><MEDIUM_ID/><QTY/></row>...</root>; quantities of 0 are not kept.
DELETE FROM CM_ContractAdvertMedium WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @ADVERTISMENT_MEDIUMS_LIST
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(medium, qty) AS (SELECT CAST(substr(row, instr(row, '<MEDIUM_ID>') + 11, instr(row, '</MEDIUM_ID>') - instr(row, '<MEDIUM_ID>') - 11) AS int),
  CASE WHEN instr(row, '<QTY>') > 0 THEN CAST(substr(row, instr(row, '<QTY>') + 5, instr(row, '</QTY>') - instr(row, '<QTY>') - 5) AS int) ELSE 0 END
  FROM r WHERE row IS NOT NULL AND instr(row, '<MEDIUM_ID>') > 0)
INSERT INTO CM_ContractAdvertMedium (CONTRACT_ID, MEDIUM_ID, QTY) SELECT @CONTRACT_ID, medium, qty FROM v WHERE qty > 0;
