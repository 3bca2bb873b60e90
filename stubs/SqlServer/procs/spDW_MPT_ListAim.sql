-- Aims of template @Action_ID (NULL: of all templates) with their type and number of chosen items.
SELECT a.Aim_ID, a.Aim_Name, a.AimType_Id, t.AimType_Name AS AimType, a.isUseInCompleted, a.isPeriodCalcAim,
       (SELECT COUNT(*) FROM MPT_AimItem WHERE Aim_ID = a.Aim_ID) + (SELECT COUNT(*) FROM MPT_AimEquipment WHERE Aim_ID = a.Aim_ID)
       + (SELECT COUNT(*) FROM MPT_AimQuestion WHERE Aim_ID = a.Aim_ID) AS "ItemCount:int"
FROM MPT_Aim a LEFT JOIN MPT_AimType t ON t.AimType_ID = a.AimType_Id
WHERE @Action_ID IS NULL OR a.Action_ID = @Action_ID
ORDER BY a.Aim_ID;
