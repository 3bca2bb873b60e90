SELECT s.SKUGroupId, s.SetId, s.ListType, s.Country_ID AS CountryId, s.M3_ID AS M3Id, p.ProductName AS SKUGroupName, s.SortOrder, s.ChannelMask,
       s.ProductCn_ID AS ProductCnId, s.InPackage AS IsInPackage
FROM MM_SKUListItem s LEFT JOIN MM_ProductTree p ON p.Item_ID = s.ProductCn_ID AND p.Level = 2 AND p.Country_ID = s.Country_ID
WHERE s.Country_ID = @Country_ID AND s.Date = date(@Date, 'start of month') ORDER BY s.M3_ID, s.ListType, s.SortOrder;
