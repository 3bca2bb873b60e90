-- Territory tree of the local database: the geography above the customers, between levels @LevelFrom and @LevelTo.
SELECT GeographyID AS "FieldID:int", ParentID AS "FieldParentID:int", GeographyName AS FieldName, Level AS "Level:int"
  FROM EQ_Geography
 WHERE Level < (SELECT MAX(Level) FROM EQ_Geography)
   AND Level BETWEEN IFNULL(@LevelFrom, 0) AND IFNULL(@LevelTo, 99)
 ORDER BY Level, GeographyName;
