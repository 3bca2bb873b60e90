-- Service centres (level 8) under the regions they serve (level 7), the levels between @LevelFrom and @LevelTo; then the
-- service centres' level.
SELECT ID AS "ID:int", ParentID AS "ParentID:int", Name, Level AS "Level:int" FROM (
SELECT GeographyID AS ID, NULL AS ParentID, GeographyName AS Name, 7 AS Level
  FROM EQ_Geography WHERE Level = 3 AND GeographyID IN (SELECT RegionID FROM EQ_ServiceCentre)
UNION ALL
SELECT ServiceCentreID, RegionID, Name, 8 FROM EQ_ServiceCentre)
 WHERE Level BETWEEN IFNULL(@LevelFrom, 7) AND IFNULL(@LevelTo, 8)
 ORDER BY Level, Name;
SELECT 8 AS "ServiceCentreLevel:int";
