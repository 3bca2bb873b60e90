-- Maps counted results of equipment standing at outlets (all outlets, or only @OL_ID).
UPDATE POS_InventoryResult SET Mapped = 1
 WHERE Mapped = 0 AND InventoryStatus <> 0
   AND POS_ID IN (SELECT POS_ID FROM EQ_Equipment WHERE OL_id IS NOT NULL AND (@OL_ID IS NULL OR OL_id = @OL_ID));
