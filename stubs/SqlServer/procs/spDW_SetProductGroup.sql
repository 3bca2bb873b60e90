-- Saves a product set: @SKUGroupId <= 0 makes a new one (and a new set id when @setId <= 0). A sort order taken by
-- another set of the same M3 and list type is moved after the last one; the ids and sort order go back as outputs.
SELECT raiserror('Не задано название набора') AS "@RETURN_VALUE" WHERE trim(IFNULL(@SKUGroupName, '')) = '';
UPDATE MM_ProductGroup SET ListType = @ListType, SKUGroupName = @SKUGroupName, ChannelMask = @channelMask,
  SortOrder = CASE WHEN EXISTS (SELECT 1 FROM MM_ProductGroup o WHERE o.SKUGroupId <> @SKUGroupId AND o.Date = MM_ProductGroup.Date
                                AND o.Country_ID = MM_ProductGroup.Country_ID AND o.M3_ID = MM_ProductGroup.M3_ID AND o.ListType = @ListType AND o.SortOrder = @SortOrder)
              THEN (SELECT MAX(o.SortOrder) + 1 FROM MM_ProductGroup o WHERE o.Date = MM_ProductGroup.Date AND o.Country_ID = MM_ProductGroup.Country_ID
                    AND o.M3_ID = MM_ProductGroup.M3_ID AND o.ListType = @ListType) ELSE @SortOrder END
WHERE SKUGroupId = @SKUGroupId AND @SKUGroupId > 0;
INSERT INTO MM_ProductGroup (SKUGroupId, Date, ListType, Country_ID, M3_ID, SetId, SKUGroupName, SortOrder, ChannelMask)
SELECT (SELECT IFNULL(MAX(SKUGroupId), 0) + 1 FROM MM_ProductGroup), date(@Date, 'start of month'), @ListType, @Country_ID, @M3_ID,
       CASE WHEN @setId > 0 THEN @setId ELSE (SELECT IFNULL(MAX(SetId), 0) + 1 FROM MM_ProductGroup) END, @SKUGroupName,
       CASE WHEN EXISTS (SELECT 1 FROM MM_ProductGroup o WHERE o.Date = date(@Date, 'start of month') AND o.Country_ID = @Country_ID AND o.M3_ID = @M3_ID
                         AND o.ListType = @ListType AND o.SortOrder = @SortOrder)
            THEN (SELECT MAX(o.SortOrder) + 1 FROM MM_ProductGroup o WHERE o.Date = date(@Date, 'start of month') AND o.Country_ID = @Country_ID
                  AND o.M3_ID = @M3_ID AND o.ListType = @ListType) ELSE @SortOrder END,
       @channelMask
WHERE @SKUGroupId <= 0;
SELECT g.SKUGroupId AS "@SKUGroupId", g.SetId AS "@setId", g.SortOrder AS "@SortOrder"
FROM MM_ProductGroup g WHERE g.SKUGroupId = CASE WHEN @SKUGroupId > 0 THEN @SKUGroupId ELSE (SELECT MAX(SKUGroupId) FROM MM_ProductGroup) END;
