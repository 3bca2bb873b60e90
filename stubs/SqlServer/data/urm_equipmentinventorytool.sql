-- Equipment inventory tool (part 016): its row in the report list.
INSERT INTO URM_Object VALUES (1601, 'Equipment inventory tool', 'Inventory', 'EquipmentInventoryTool.dll', NULL, NULL, 2, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
