-- Maps counted results of equipment in warehouses, and of equipment found in a warehouse (status 4).
UPDATE POS_InventoryResult SET Mapped = 1
 WHERE Mapped = 0 AND InventoryStatus <> 0
   AND (InventoryStatus = 4 OR POS_ID IN (SELECT POS_ID FROM EQ_Equipment WHERE OL_id IS NULL));
