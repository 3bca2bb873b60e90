-- Replaces the products of a set with the rows of @Data: <root><row><item_id>..</item_id><level>..</level></row>...</root>.
DELETE FROM MM_ProductGroupDetail WHERE SKUGroupId = @SKUGroupId;
WITH RECURSIVE r(rest, item) AS (
  SELECT @Data, NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '</row>') + 6), substr(rest, instr(rest, '<row>') + 5, instr(rest, '</row>') - instr(rest, '<row>') - 5)
  FROM r WHERE instr(rest, '<row>') > 0)
INSERT INTO MM_ProductGroupDetail (SKUGroupId, Item_ID, Level)
SELECT @SKUGroupId,
       CAST(substr(item, instr(item, '<item_id>') + 9, instr(item, '</item_id>') - instr(item, '<item_id>') - 9) AS integer),
       CAST(substr(item, instr(item, '<level>') + 7, instr(item, '</level>') - instr(item, '<level>') - 7) AS integer)
FROM r WHERE item IS NOT NULL AND instr(item, '</item_id>') > 0;
