-- The M3 managers of the country (the staff the morning meeting settings are made for).
SELECT Staff_ID AS Id, Parent_ID AS ParentId, StaffName AS Name, StaffLevel AS Level
FROM MM_Staff WHERE Country_ID = @Country_ID AND StaffLevel = 3 ORDER BY StaffName;
