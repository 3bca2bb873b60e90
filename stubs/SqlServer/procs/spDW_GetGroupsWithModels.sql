-- Equipment groups (ids from 1001 on, level 1) with their models (level 2) under them.
WITH g AS (SELECT DISTINCT GroupName, 1000 + DENSE_RANK() OVER (ORDER BY GroupName) AS GroupID FROM EQ_Model)
SELECT GroupID AS "ID:int", NULL AS "ParentID:int", GroupName AS Name, 1 AS "Level:int" FROM g
UNION ALL
SELECT m.ModelID, g.GroupID, m.TypeName, 2 FROM EQ_Model m JOIN g ON g.GroupName = m.GroupName
 ORDER BY 4, 3;
