-- Inventory waves under their years; the caller keeps the wave level (6).
SELECT ID, ParentID, Name, Level, InventoryType_ID FROM POS_InventoryWave ORDER BY Level, ID DESC;
