-- Stores a compensation period: updates item @Item_id, or adds one when it is 0/NULL; answers the item's id.
UPDATE MP_OnInvoiceItem SET Aim_Id = @Aim_Id, OL_id = @OL_id, DateFrom = date(@DateFrom), DateTo = date(@DateTo),
       DiscountSum = @DiscountSum, DiscountPercent = @DiscountPercent WHERE Item_id = @Item_id;
INSERT INTO MP_OnInvoiceItem (Aim_Id, OL_id, DateFrom, DateTo, DiscountSum, DiscountPercent)
SELECT @Aim_Id, @OL_id, date(@DateFrom), date(@DateTo), @DiscountSum, @DiscountPercent WHERE IFNULL(@Item_id, 0) = 0;
SELECT CASE WHEN IFNULL(@Item_id, 0) = 0 THEN last_insert_rowid() ELSE @Item_id END AS "Item_id:int";
