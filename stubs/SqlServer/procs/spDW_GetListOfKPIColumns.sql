-- The plan columns of the country for the month of @Date.
SELECT Column_ID AS ColumnId, ColumnName FROM MM_PlanColumn WHERE Country_ID = @Country_ID AND Date = date(@Date, 'start of month') ORDER BY PlanType, SortOrder, Column_ID;
