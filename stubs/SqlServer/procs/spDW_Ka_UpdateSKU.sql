-- Replaces the products of an SKU group by those of @Data: <SKU><Item ProductCn_ID="1001" />...</SKU>.
DELETE FROM KA_SkuGroupItem WHERE ProductCnTop_ID = @ProductCnTop_ID;
WITH RECURSIVE p(rest, id) AS (
  SELECT CAST(@Data AS text), NULL
  UNION ALL
  SELECT substr(rest, instr(rest, 'ProductCn_ID="') + 14),
         CAST(substr(rest, instr(rest, 'ProductCn_ID="') + 14, instr(substr(rest, instr(rest, 'ProductCn_ID="') + 14), '"') - 1) AS int)
    FROM p WHERE instr(rest, 'ProductCn_ID="') > 0)
INSERT INTO KA_SkuGroupItem (ProductCnTop_ID, ProductCn_ID) SELECT @ProductCnTop_ID, id FROM p WHERE id IS NOT NULL;
