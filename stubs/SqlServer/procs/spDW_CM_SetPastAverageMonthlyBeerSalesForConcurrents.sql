-- Replaces the competitors' average monthly sales of the contract with the rows sent as <root><row><ID/><AVG_DAL/></row>...</root>
-- (ID = brand id, as spDW_CM_PastAverageMonthlyBeerSales returns them); brands without sales are not kept.
DELETE FROM CM_ContractConcurrentSales WHERE CONTRACT_ID = @CONTRACT_ID;
WITH RECURSIVE r(row, rest) AS (SELECT NULL, @CONCURRENTSALES_LIST
  UNION ALL SELECT substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5), substr(rest, instr(rest, '</row>') + 6)
  FROM r WHERE instr(rest, '<row>') > 0),
v(brand, dal) AS (SELECT CAST(substr(row, instr(row, '<ID>') + 4, instr(row, '</ID>') - instr(row, '<ID>') - 4) AS int),
  CASE WHEN instr(row, '<AVG_DAL>') > 0 THEN CAST(substr(row, instr(row, '<AVG_DAL>') + 9, instr(row, '</AVG_DAL>') - instr(row, '<AVG_DAL>') - 9) AS real) ELSE 0 END
  FROM r WHERE row IS NOT NULL AND instr(row, '<ID>') > 0)
INSERT INTO CM_ContractConcurrentSales (CONTRACT_ID, BRAND_ID, AVG_DAL)
SELECT @CONTRACT_ID, brand, dal FROM v WHERE dal > 0 AND brand IN (SELECT ID FROM CM_ConcurrentBrand);
