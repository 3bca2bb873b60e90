-- Distributors tree of the local database: country, zones and regions, each distributor under its region; then the distributors' level.
SELECT GeographyID AS "FieldID:int", ParentID AS "FieldParentID:int", GeographyName AS FieldName, Level AS "Level:int"
  FROM EQ_Geography WHERE Level <= 3
UNION ALL
SELECT DistrID, RegionID, DistrName, 4 FROM EQ_Distributor
 ORDER BY 4, 3;
SELECT 4 AS "DistrLevel:int";
