-- Corrects one inventory result: its status, the serial number found and the comment; it is to be mapped again.
SELECT raiserror('No such inventory result') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM POS_InventoryResult WHERE ID = @ID);
UPDATE POS_InventoryResult SET InventoryStatus = @InventoryStatus, Serial_No_Found = @Serial_No, Comment = @Comment,
       InventoryDate = IFNULL(InventoryDate, date(getdate())), Mapped = 0
 WHERE ID = @ID;
