-- Inventory statuses for the status column.
SELECT InventoryStatus_ID AS "InventoryStatus_ID:tinyint", StatusName FROM POS_InventoryStatus ORDER BY InventoryStatus_ID;
