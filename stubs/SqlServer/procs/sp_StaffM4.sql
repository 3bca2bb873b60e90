-- The M4 managers in their posts.
SELECT Staff_id AS Staff_ID, StaffName FROM DW_Staff WHERE StaffLevel_ID = 4 AND DateTo IS NULL ORDER BY StaffName;
