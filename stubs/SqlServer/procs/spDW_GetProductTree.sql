-- The product tree of the country; without @ShowLastLevel the SKU level (3) is left out.
SELECT Node_ID AS Id, Parent_ID AS ParentId, Item_ID AS ItemId, Level, ProductName AS Name
FROM MM_ProductTree WHERE Country_ID = @Country_ID AND (@ShowLastLevel = 1 OR Level < 3) ORDER BY Node_ID;
