-- Deletes an SKU list item. @ERROR_CODE -1: facts are counted for it (deleted only with @force_delete, with its facts); 0 deleted.
SELECT CASE WHEN IFNULL(@force_delete, 0) = 0 AND EXISTS (SELECT 1 FROM MM_SKUListFact WHERE SKUGroupId = @SKUGroupId) THEN -1 ELSE 0 END AS "@ERROR_CODE";
DELETE FROM MM_SKUListFact WHERE SKUGroupId = @SKUGroupId AND IFNULL(@force_delete, 0) = 1;
DELETE FROM MM_SKUListItem WHERE SKUGroupId = @SKUGroupId AND NOT EXISTS (SELECT 1 FROM MM_SKUListFact WHERE SKUGroupId = @SKUGroupId);
