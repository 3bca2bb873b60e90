-- Replaces the items aim @Aim_ID chose by the ids in @Data (<root><row><ID>n</ID></row>...</root>); the number of items saved.
DELETE FROM MPT_AimItem WHERE Aim_ID = @Aim_ID;
INSERT INTO MPT_AimItem (Aim_ID, Item_ID)
WITH RECURSIVE x(rest, id) AS (
  SELECT IFNULL(@Data, ''), NULL
  UNION ALL
  SELECT substr(rest, instr(rest, '</ID>') + 5), substr(rest, instr(rest, '<ID>') + 4, instr(rest, '</ID>') - instr(rest, '<ID>') - 4)
  FROM x WHERE instr(rest, '<ID>') > 0)
SELECT @Aim_ID, CAST(id AS int) FROM x WHERE id IS NOT NULL;
SELECT COUNT(*) AS "Saved:int" FROM MPT_AimItem WHERE Aim_ID = @Aim_ID;
