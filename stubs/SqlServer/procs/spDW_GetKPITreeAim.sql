-- The KPI tree with the KPIs that aim @Aim_ID chose marked (NULL: none marked).
SELECT k.ID, k.PARENT_ID, k.NAME, CASE WHEN EXISTS (SELECT 1 FROM MPT_AimItem WHERE Aim_ID = @Aim_ID AND Item_ID = k.ID) THEN 1 ELSE 0 END AS "IS_SELECTED:bit"
FROM MPT_KPI k ORDER BY k.ID;
