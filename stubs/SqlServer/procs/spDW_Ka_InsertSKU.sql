-- Adds an SKU group (a negative @ProductCnTop_ID) or updates one; @ProductCnTop_ID returns the group's id.
INSERT INTO KA_SkuGroup (GroupName, Region_ID, StartDate, GroupRowNum)
SELECT @GroupName, @Region_ID, date(@StartDate), @GroupRowNum WHERE @ProductCnTop_ID < 0;
UPDATE KA_SkuGroup SET GroupName = @GroupName, Region_ID = @Region_ID, StartDate = date(@StartDate), GroupRowNum = @GroupRowNum
 WHERE ProductCnTop_ID = @ProductCnTop_ID;
SELECT CASE WHEN @ProductCnTop_ID < 0 THEN last_insert_rowid() ELSE @ProductCnTop_ID END AS "@ProductCnTop_ID";
