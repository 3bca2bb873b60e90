-- Country, zones and regions with each active distributor under its region; then the level of the distributors.
SELECT Territory_id AS "FieldID:int", Parent_id AS "FieldParentID:int", TerritoryName AS FieldName, Level AS "Level:int"
  FROM DW_Territory WHERE Level < 4
UNION ALL
SELECT d.Distr_id, d.Region_id, d.DistrName, (SELECT MAX(Level) FROM DW_Territory WHERE Level < 4) + 1
  FROM DW_Distributor d WHERE d.Status = 2
 ORDER BY 4, 3;
SELECT (SELECT MAX(Level) FROM DW_Territory WHERE Level < 4) + 1 AS "DistrLevel:int";
