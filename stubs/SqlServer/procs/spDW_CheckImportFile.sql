-- Checks the plan file rows loaded into #DW_MonthlyPlanLoadTable: each row gets the plan column of its name in its month and the employee's country,
-- and an ErrorCode when it cannot be saved (1 no such M2, 2 no such plan column, 3 negative plan); the rows with an error are returned.
UPDATE #DW_MonthlyPlanLoadTable SET ColumnID = (SELECT c.Column_ID FROM MM_PlanColumn c JOIN MM_Staff s ON s.Country_ID = c.Country_ID
    WHERE s.Staff_ID = StaffID AND c.ColumnName = trim(Column_Name)
      AND c.Date = substr(Column_Date, 1, 4) || '-' || substr(Column_Date, 5, 2) || '-' || substr(Column_Date, 7, 2));
UPDATE #DW_MonthlyPlanLoadTable SET ErrorCode = CASE
    WHEN NOT EXISTS (SELECT 1 FROM MM_Staff WHERE Staff_ID = StaffID AND StaffLevel = 2) THEN 1
    WHEN ColumnID IS NULL THEN 2
    WHEN Column_PlanValue < 0 THEN 3 END;
SELECT ID AS Id, StaffID AS StaffId, StaffName, Column_Name AS ColumnName,
       CASE ErrorCode WHEN 1 THEN 'Нет такого сотрудника M2' WHEN 2 THEN 'Нет такого столбца плана в этом месяце' ELSE 'План не может быть отрицательным' END AS ErrorText
FROM #DW_MonthlyPlanLoadTable WHERE ErrorCode IS NOT NULL ORDER BY ID;
