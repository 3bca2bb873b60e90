-- Staff in post on @Date under their managers, below the country (Level 0, the root of the tree).
SELECT -t.Territory_id AS "ID:int", NULL AS "ParentID:int", t.TerritoryName AS Name, 0 AS "Level:int"
  FROM DW_Territory t WHERE t.Level = 1
UNION ALL
SELECT s.Staff_id, IFNULL(s.Parent_id, -(SELECT MIN(Territory_id) FROM DW_Territory WHERE Level = 1)), s.StaffName, s.StaffLevel_ID
  FROM DW_Staff s
 WHERE s.DateFrom <= date(@Date) AND (s.DateTo IS NULL OR s.DateTo >= date(@Date))
 ORDER BY 4 DESC, 3;
