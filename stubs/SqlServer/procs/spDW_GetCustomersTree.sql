-- Customers tree: the geography down to the customers (outlets), then the level the customers stand at.
SELECT GeographyID, ParentID, GeographyCode, GeographyName, Level, GeographyOldId
  FROM EQ_Geography ORDER BY Level, GeographyName;
SELECT MAX(Level) AS "PosLevel:int" FROM EQ_Geography;
