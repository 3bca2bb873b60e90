-- Service centres (level 8) under the regions they serve (level 7), the levels between @LevelFrom and @LevelTo; then the
-- service centres' level.
SELECT * FROM (
SELECT GeographyID AS "ID:int", NULL AS "ParentID:int", GeographyName AS Name, 7 AS "Level:int"
  FROM EQ_Geography WHERE Level = 3 AND GeographyID IN (SELECT RegionID FROM EQ_ServiceCentre)
UNION ALL
SELECT ServiceCentreID, RegionID, Name, 8 FROM EQ_ServiceCentre)
 WHERE Level BETWEEN IFNULL(@LevelFrom, 7) AND IFNULL(@LevelTo, 8)
 ORDER BY 4, 3;
SELECT 8 AS "ServiceCentreLevel:int";
