-- Customers tree of the local database: only the branches of the geography that hold customers, then the customers' level.
WITH RECURSIVE used(GeographyID) AS (
  SELECT GeographyID FROM EQ_Geography WHERE Level = (SELECT MAX(Level) FROM EQ_Geography)
  UNION SELECT g.ParentID FROM EQ_Geography g JOIN used u ON u.GeographyID = g.GeographyID WHERE g.ParentID IS NOT NULL)
SELECT g.GeographyID, g.ParentID, g.GeographyCode, g.GeographyName, g.Level, g.GeographyOldId
  FROM EQ_Geography g JOIN used u ON u.GeographyID = g.GeographyID ORDER BY g.Level, g.GeographyName;
SELECT MAX(Level) AS "PosLevel:int" FROM EQ_Geography;
