-- Deletes compensation period @Item_id.
DELETE FROM MP_OnInvoiceItem WHERE Item_id = @Item_id;
