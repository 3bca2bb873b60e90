-- Sets the equipment class of an IPTR aim; 1 when saved.
SELECT raiserror('Класс оборудования не найден') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM DW_EquipmentClass WHERE EquipmentClass_ID = @EquipmentClass_ID);
DELETE FROM MPT_AimEquipment WHERE Aim_ID = @Aim_Id;
INSERT INTO MPT_AimEquipment VALUES (@Aim_Id, @EquipmentClass_ID);
SELECT changes() AS "Saved:int";
