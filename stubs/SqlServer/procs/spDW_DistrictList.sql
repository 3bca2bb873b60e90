-- Districts; with @StaffLevel_ID and @ID only those of staff member @ID (of that level) and the staff in post under it.
WITH tree(Staff_id) AS (SELECT Staff_id FROM DW_Staff WHERE Staff_id = @ID AND StaffLevel_ID = @StaffLevel_ID
                        UNION SELECT s.Staff_id FROM DW_Staff s JOIN tree t ON s.Parent_id = t.Staff_id)
SELECT d.District_Id, d.District_name, d.Region_id
  FROM DW_District d
 WHERE @ID IS NULL OR d.District_Id IN (SELECT s.District_Id FROM DW_Staff s JOIN tree t ON t.Staff_id = s.Staff_id
                                           WHERE s.DateTo IS NULL OR s.DateTo >= date('now', 'localtime'))
 ORDER BY d.District_name;
