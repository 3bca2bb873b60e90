-- The equipment class an IPTR aim chose.
SELECT EquipmentClass_ID FROM MPT_AimEquipment WHERE Aim_ID = @Aim_ID;
