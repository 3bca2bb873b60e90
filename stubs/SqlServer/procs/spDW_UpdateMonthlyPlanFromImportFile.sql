-- Saves the rows of #DW_MonthlyPlanLoadTable that spDW_CheckImportFile passed; a later row of the file for the same employee and column wins.
INSERT OR REPLACE INTO MM_MonthlyPlan (Staff_ID, Column_ID, Value)
SELECT StaffID, ColumnID, Column_PlanValue FROM #DW_MonthlyPlanLoadTable WHERE ErrorCode IS NULL AND ColumnID IS NOT NULL ORDER BY ID;
