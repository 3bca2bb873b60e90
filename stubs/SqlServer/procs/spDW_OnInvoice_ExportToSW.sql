-- Exports the on-invoice periods of activity @Income_Action_ID to SW, replacing its earlier export.
DELETE FROM SW_OnInvoiceDiscount WHERE Action_ID = @Income_Action_ID;
INSERT INTO SW_OnInvoiceDiscount (Action_ID, Item_id, OL_id, DateFrom, DateTo, DiscountSum, DiscountPercent, ExportDate)
SELECT m.Action_ID, i.Item_id, i.OL_id, i.DateFrom, i.DateTo, i.DiscountSum, i.DiscountPercent, getdate()
  FROM MP_OnInvoiceItem i JOIN MP_OnInvoiceAim m ON m.Aim_Id = i.Aim_Id WHERE m.Action_ID = @Income_Action_ID;
