-- Territory tree (country, zones, regions, cities) between levels @LevelFrom and @LevelTo; a node whose parent is left out is a root.
SELECT t.Territory_id AS "FieldID:int",
       CASE WHEN p.Level BETWEEN IFNULL(@LevelFrom, 0) AND IFNULL(@LevelTo, 99) THEN t.Parent_id END AS "FieldParentID:int",
       t.TerritoryName AS FieldName, t.Level AS "Level:int"
  FROM DW_Territory t LEFT JOIN DW_Territory p ON p.Territory_id = t.Parent_id
 WHERE t.Level BETWEEN IFNULL(@LevelFrom, 0) AND IFNULL(@LevelTo, 99)
 ORDER BY t.Level, t.TerritoryName;
