-- Equipment classes.
SELECT EquipmentClass_ID, EquipmentClassName FROM DW_EquipmentClass ORDER BY EquipmentClass_ID;
