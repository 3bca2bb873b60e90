-- Plan columns of type G of the country for the month of @Date; FieldName names the column of spDW_GetSimplePlanData.
SELECT Column_ID AS Id, 'Col' || rn AS FieldName, ColumnName AS Name
FROM (SELECT Column_ID, ColumnName, ROW_NUMBER() OVER (ORDER BY SortOrder, Column_ID) AS rn
      FROM MM_PlanColumn WHERE Country_ID = @CountryID AND PlanType = 'G' AND Date = date(@Date, 'start of month'))
ORDER BY rn;
