-- Staff of a level on a date: the DSMs (M3, all), the supervisors of a DSM (M2) or the working merchandisers of a supervisor (M1).
SELECT DSM_id AS "Staff_ID:int", DSM_Name AS Staff_Name FROM SV_DSM WHERE @StaffLevel = 'M3' AND (IFNULL(@Parent_ID, 0) = 0 OR RM_id = @Parent_ID)
UNION ALL
SELECT Supervisor_id, Supervisor_name FROM tblSupervisors WHERE @StaffLevel = 'M2' AND DSM_id = @Parent_ID
UNION ALL
SELECT Merch_id, MerchName FROM tblSyncStatus WHERE @StaffLevel = 'M1' AND Supervisor_ID = @Parent_ID AND MerchStatus = 1
ORDER BY 2;
