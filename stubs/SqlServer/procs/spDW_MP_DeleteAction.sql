-- Deletes activity @ActionId with its outlets, plans and on-invoice items, unless a distributor confirmed one of its outlets
-- (then ErrorNumber 2 / ErrorMessage and nothing is deleted).
SELECT 2 AS "ErrorNumber:int", 'Нельзя удалить активность для подтвержденных ТТ' AS ErrorMessage
 WHERE EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @ActionId AND isConfirmed = 1);
DELETE FROM MP_OnInvoiceItem WHERE Aim_Id IN (SELECT Aim_Id FROM MP_OnInvoiceAim WHERE Action_ID = @ActionId)
   AND NOT EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @ActionId AND isConfirmed = 1);
DELETE FROM MP_OnInvoiceAim WHERE Action_ID = @ActionId AND NOT EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @ActionId AND isConfirmed = 1);
DELETE FROM MP_AimPlan WHERE Action_ID = @ActionId AND NOT EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @ActionId AND isConfirmed = 1);
DELETE FROM MP_Action WHERE Action_ID = @ActionId AND NOT EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @ActionId AND isConfirmed = 1);
DELETE FROM MP_ActionOutlet WHERE Action_ID = @ActionId AND NOT EXISTS (SELECT 1 FROM MP_Action WHERE Action_ID = @ActionId);
