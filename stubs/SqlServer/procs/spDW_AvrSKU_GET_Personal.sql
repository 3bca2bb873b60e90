-- Staff in a post down to level @LowLevel, of channel @Channel (staff above the channel split always): the subtree of the person
-- with login @UserLogin (the current login when not sent), or everyone when the login is no such person.
WITH RECURSIVE top AS (SELECT Staff_id FROM DW_Staff WHERE Login = IFNULL(@UserLogin, suser_sname())),
tree(Staff_id) AS (SELECT Staff_id FROM top UNION SELECT s.Staff_id FROM DW_Staff s JOIN tree t ON s.Parent_id = t.Staff_id)
SELECT s.Staff_id AS "Staff_id:int", s.Parent_id AS "Parent_id:int", s.StaffName, s.StaffLevel_ID AS "Level:int"
  FROM DW_Staff s
 WHERE (NOT EXISTS (SELECT 1 FROM top) OR s.Staff_id IN (SELECT Staff_id FROM tree))
   AND s.StaffLevel_ID >= @LowLevel
   AND (s.Channel_id IS NULL OR IFNULL(@Channel, 0) = 0 OR s.Channel_id = @Channel)
   AND s.DateTo IS NULL
 ORDER BY s.StaffLevel_ID DESC, s.StaffName;
