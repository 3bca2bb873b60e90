SELECT d.SKUGroupId, d.Item_ID AS ItemId, d.Level
FROM MM_ProductGroupDetail d JOIN MM_ProductGroup g ON g.SKUGroupId = d.SKUGroupId
WHERE g.Country_ID = @Country_ID AND g.Date = date(@Date, 'start of month');
