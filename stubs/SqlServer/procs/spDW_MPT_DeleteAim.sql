-- Deletes an aim with everything it chose.
DELETE FROM MPT_AimItem WHERE Aim_ID = @Aim_Id;
DELETE FROM MPT_AimEquipment WHERE Aim_ID = @Aim_Id;
DELETE FROM MPT_AimQuestion WHERE Aim_ID = @Aim_Id;
DELETE FROM MPT_Aim WHERE Aim_ID = @Aim_Id;
