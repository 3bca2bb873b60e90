-- The staff tree in post during @Year (of channel @Chanel_ID, or all channels when NULL) with the budget and fact of the
-- initiatives of @Activity_Type counted in the budget (IsBudget), each node summing its own and its subordinates' ones;
-- Progress is the fact in percent of the budget, Deviation the fact over the budget in percent.
WITH RECURSIVE staff AS (
    SELECT s.Staff_id, s.Parent_id, s.StaffName, d.District_name FROM DW_Staff s LEFT JOIN DW_District d ON d.District_Id = s.District_Id
    WHERE s.DateFrom <= @Year || '-12-31' AND (s.DateTo IS NULL OR s.DateTo >= @Year || '-01-01')
      AND (@Chanel_ID IS NULL OR s.Channel_id IS NULL OR s.Channel_id = @Chanel_ID)),
anc(Staff_id, Anc_id) AS (
    SELECT Staff_id, Staff_id FROM staff
    UNION ALL SELECT a.Staff_id, s.Parent_id FROM anc a JOIN staff s ON s.Staff_id = a.Anc_id WHERE s.Parent_id IS NOT NULL),
tot AS (
    SELECT a.Anc_id AS Staff_id, SUM(i.Budget) AS Budget, SUM(i.Fact) AS Fact FROM anc a JOIN BM_Initiative i ON i.Staff_id = a.Staff_id
    WHERE i.Year = @Year AND i.Activity_Type = @Activity_Type AND i.IsBudget = 1 AND (@Chanel_ID IS NULL OR i.ChanelType_id = @Chanel_ID)
    GROUP BY a.Anc_id)
SELECT s.Staff_id AS "ID:int", s.Parent_id AS "ParentID:int", s.StaffName AS "Name:nvarchar(100)", s.District_name AS "Area:nvarchar(100)",
       IFNULL(t.Budget, 0) AS "Budget:decimal(18,2)", IFNULL(t.Fact, 0) AS "Fact:decimal(18,2)",
       CASE WHEN t.Budget > 0 THEN ROUND(t.Fact * 100.0 / t.Budget, 1) ELSE 0 END AS "Progress:decimal(18,1)",
       CASE WHEN t.Budget > 0 THEN ROUND((t.Fact - t.Budget) * 100.0 / t.Budget, 1) ELSE 0 END AS "Deviation:decimal(18,1)"
FROM staff s LEFT JOIN tot t ON t.Staff_id = s.Staff_id
ORDER BY s.Staff_id;
