SELECT SKUGroupId, SetId, ListType, Country_ID AS CountryId, M3_ID AS M3Id, SKUGroupName, SortOrder, ChannelMask
FROM MM_ProductGroup WHERE Country_ID = @Country_ID AND Date = date(@Date, 'start of month') ORDER BY M3_ID, ListType, SortOrder;
