-- The product sets of the country for the month of @Date.
SELECT SKUGroupId AS Id, SKUGroupName AS Name FROM MM_ProductGroup WHERE Country_ID = @Country_ID AND Date = date(@Date, 'start of month') ORDER BY M3_ID, SortOrder;
