-- Initiatives of @Activity_Type in @Year with their staff member, budget, fact and flags.
SELECT i.Initiative_id, i.InitiativeName, s.StaffName, c.ChanelType, i.Budget, i.Fact, i.IsBudget, i.InWork
FROM BM_Initiative i LEFT JOIN DW_Staff s ON s.Staff_id = i.Staff_id LEFT JOIN ChanelType c ON c.ChanelType_id = i.ChanelType_id
WHERE i.Year = @Year AND i.Activity_Type = @Activity_Type
ORDER BY i.Initiative_id;
