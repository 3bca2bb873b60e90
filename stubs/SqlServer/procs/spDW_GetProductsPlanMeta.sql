-- Plan columns of type P of the country for the month of @Date; FieldName names the column of spDW_GetProductsPlanData.
SELECT Column_ID AS Id, 'Col' || rn AS FieldName, ColumnName AS Name
FROM (SELECT Column_ID, ColumnName, ROW_NUMBER() OVER (ORDER BY SortOrder, Column_ID) AS rn
      FROM MM_PlanColumn WHERE Country_ID = @CountryID AND PlanType = 'P' AND Date = date(@Date, 'start of month'))
ORDER BY rn;
