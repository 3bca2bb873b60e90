-- Staff tree (M4 > M3 > M2) of the M2s who serve outlets in the chosen regions, districts and cities ("(..)" lists, empty or
-- NULL for all) of channel @ChanelType (0 for all): ID, PARENT_ID, NAME, LEVEL.
WITH m2 AS (
  SELECT DISTINCT s.Staff_id, s.Parent_id, s.StaffName
  FROM RPTC_Outlet o
  JOIN DW_Staff s ON s.Staff_id = o.Staff_id
  JOIN tblCities c ON c.City_Id = o.City_id
  JOIN tblDistricts d ON d.District_Id = c.District_Id
  WHERE (IFNULL(@regions, '') = '' OR instr(replace(replace(@regions, '(', ','), ')', ','), ',' || d.Region_Id || ',') > 0)
    AND (IFNULL(@districts, '') = '' OR instr(replace(replace(@districts, '(', ','), ')', ','), ',' || d.District_Id || ',') > 0)
    AND (IFNULL(@city, '') = '' OR instr(replace(replace(@city, '(', ','), ')', ','), ',' || c.City_Id || ',') > 0)
    AND (IFNULL(@ChanelType, 0) = 0 OR s.Channel_id = @ChanelType)),
m3 AS (SELECT Staff_id, Parent_id, StaffName FROM DW_Staff WHERE Staff_id IN (SELECT Parent_id FROM m2))
SELECT Staff_id AS ID, NULL AS "PARENT_ID:int", StaffName AS NAME, 4 AS LEVEL FROM DW_Staff WHERE Staff_id IN (SELECT Parent_id FROM m3)
UNION ALL SELECT Staff_id, Parent_id, StaffName, 3 FROM m3
UNION ALL SELECT Staff_id, Parent_id, StaffName, 2 FROM m2
ORDER BY 4 DESC, 3;
