-- Inventory types (Pos schema).
SELECT InventoryType_ID, Name FROM POS_InventoryType ORDER BY InventoryType_ID;
