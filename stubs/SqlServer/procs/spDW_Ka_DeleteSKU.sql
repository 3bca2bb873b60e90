-- Deletes an SKU group. A group with plans is kept (@ERROR_CODE 1) unless @force_delete, which deletes its plans too.
SELECT CASE WHEN IFNULL(@force_delete, 0) = 0 AND EXISTS (SELECT 1 FROM KA_SKUPlan WHERE ProductCnTop_ID = @ProductCnTop_ID) THEN 1 ELSE 0 END AS "@ERROR_CODE";
DELETE FROM KA_SKUPlan WHERE ProductCnTop_ID = @ProductCnTop_ID AND IFNULL(@force_delete, 0) = 1;
DELETE FROM KA_SkuGroupItem WHERE ProductCnTop_ID = @ProductCnTop_ID AND NOT EXISTS (SELECT 1 FROM KA_SKUPlan WHERE ProductCnTop_ID = @ProductCnTop_ID);
DELETE FROM KA_SkuGroup WHERE ProductCnTop_ID = @ProductCnTop_ID AND NOT EXISTS (SELECT 1 FROM KA_SKUPlan WHERE ProductCnTop_ID = @ProductCnTop_ID);
