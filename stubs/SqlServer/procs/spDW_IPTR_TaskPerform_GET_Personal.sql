-- Staff in post on @Date under (and with) the staff member who is @UserLogin (the current login when NULL); the whole staff
-- when that login is no staff member.
WITH me AS (SELECT Staff_id FROM DW_Staff WHERE Login = IFNULL(@UserLogin, suser_sname())),
 tree(Staff_id) AS (SELECT Staff_id FROM DW_Staff WHERE Staff_id IN (SELECT Staff_id FROM me)
                     OR (NOT EXISTS (SELECT 1 FROM me) AND Parent_id IS NULL)
                    UNION SELECT s.Staff_id FROM DW_Staff s JOIN tree t ON s.Parent_id = t.Staff_id)
SELECT s.Staff_id AS ID, CASE WHEN s.Staff_id IN (SELECT Staff_id FROM me) THEN NULL ELSE s.Parent_id END AS "ParentID:int",
       s.StaffName AS Name, s.StaffLevel_ID
  FROM DW_Staff s JOIN tree t ON t.Staff_id = s.Staff_id
 WHERE s.DateFrom <= date(IFNULL(@Date, 'now')) AND (s.DateTo IS NULL OR s.DateTo >= date(IFNULL(@Date, 'now')))
 ORDER BY s.StaffLevel_ID DESC, s.StaffName;
