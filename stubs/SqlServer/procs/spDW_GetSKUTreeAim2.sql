-- The SKU tree (groups and products) with the items that aim @Aim_ID chose marked (NULL: none marked).
SELECT s.ID, s.PARENT_ID, s.NAME, CASE WHEN EXISTS (SELECT 1 FROM MPT_AimItem WHERE Aim_ID = @Aim_ID AND Item_ID = s.ID) THEN 1 ELSE 0 END AS "IS_SELECTED:bit"
FROM MPT_SKU s ORDER BY s.ID;
