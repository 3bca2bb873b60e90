-- Saves an SKU list item: @SKUGroupId <= 0 makes a new one (and a new set id when @setId <= 0); an item without a product is refused.
SELECT raiserror('Не выбран продукт') AS "@RETURN_VALUE" WHERE IFNULL(@productCnId, -1) <= 0;
UPDATE MM_SKUListItem SET ListType = @ListType, SortOrder = @SortOrder, ChannelMask = @channelMask, ProductCn_ID = @productCnId, InPackage = @InPackage
WHERE SKUGroupId = @SKUGroupId AND @SKUGroupId > 0;
INSERT INTO MM_SKUListItem (SKUGroupId, Date, ListType, Country_ID, M3_ID, SetId, SortOrder, ChannelMask, ProductCn_ID, InPackage)
SELECT (SELECT IFNULL(MAX(SKUGroupId), 0) + 1 FROM MM_SKUListItem), date(@Date, 'start of month'), @ListType, @Country_ID, @M3_ID,
       CASE WHEN @setId > 0 THEN @setId ELSE (SELECT IFNULL(MAX(SetId), 0) + 1 FROM MM_SKUListItem) END, @SortOrder, @channelMask, @productCnId, @InPackage
WHERE @SKUGroupId <= 0;
SELECT s.SKUGroupId AS "@SKUGroupId", s.SetId AS "@setId"
FROM MM_SKUListItem s WHERE s.SKUGroupId = CASE WHEN @SKUGroupId > 0 THEN @SKUGroupId ELSE (SELECT MAX(SKUGroupId) FROM MM_SKUListItem) END;
