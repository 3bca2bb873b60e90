-- Deletes a set. @ERROR_CODE: -1 plans of this month are counted for it (deleted only with @force_delete, with the plans),
-- -2 plans of earlier months exist (never deleted), 0 deleted.
SELECT CASE WHEN EXISTS (SELECT 1 FROM MM_ProductGroupColumn c JOIN MM_PlanColumn p ON p.Column_ID = c.Column_ID JOIN MM_ProductGroup g ON g.SKUGroupId = c.SKUGroupId
                         JOIN MM_MonthlyPlan m ON m.Column_ID = c.Column_ID WHERE c.SKUGroupId = @SKUGroupId AND p.Date < g.Date) THEN -2
            WHEN IFNULL(@force_delete, 0) = 0 AND EXISTS (SELECT 1 FROM MM_ProductGroupColumn c JOIN MM_MonthlyPlan m ON m.Column_ID = c.Column_ID WHERE c.SKUGroupId = @SKUGroupId) THEN -1
            ELSE 0 END AS "@ERROR_CODE";
DELETE FROM MM_MonthlyPlan WHERE IFNULL(@force_delete, 0) = 1 AND Column_ID IN (SELECT Column_ID FROM MM_ProductGroupColumn WHERE SKUGroupId = @SKUGroupId)
  AND NOT EXISTS (SELECT 1 FROM MM_ProductGroupColumn c JOIN MM_PlanColumn p ON p.Column_ID = c.Column_ID JOIN MM_ProductGroup g ON g.SKUGroupId = c.SKUGroupId
                  JOIN MM_MonthlyPlan m ON m.Column_ID = c.Column_ID WHERE c.SKUGroupId = @SKUGroupId AND p.Date < g.Date);
DELETE FROM MM_ProductGroupColumn WHERE SKUGroupId = @SKUGroupId AND NOT EXISTS (SELECT 1 FROM MM_MonthlyPlan m WHERE m.Column_ID = MM_ProductGroupColumn.Column_ID);
DELETE FROM MM_ProductGroupDetail WHERE SKUGroupId = @SKUGroupId AND NOT EXISTS (SELECT 1 FROM MM_ProductGroupColumn WHERE SKUGroupId = @SKUGroupId);
DELETE FROM MM_ProductGroup WHERE SKUGroupId = @SKUGroupId AND NOT EXISTS (SELECT 1 FROM MM_ProductGroupColumn WHERE SKUGroupId = @SKUGroupId);
