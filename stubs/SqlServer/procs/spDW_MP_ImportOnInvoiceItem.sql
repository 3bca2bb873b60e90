-- Imports a compensation period of outlet @OL_id under goal @Aim_Id: the same period again replaces its sums; a wrong period, one
-- outside the activity, an outlet outside the promo group or a period overlapping another fails the call.
SELECT raiserror('Неизвестная цель ' || IFNULL(@Aim_Id, 'NULL')) AS "@check" WHERE NOT EXISTS (SELECT 1 FROM MP_OnInvoiceAim WHERE Aim_Id = @Aim_Id);
SELECT raiserror('Дата начала периода позже даты окончания') AS "@check" WHERE date(@DateFrom) > date(@DateTo);
SELECT raiserror('Период выходит за рамки активности') AS "@check" FROM MP_OnInvoiceAim m JOIN MP_Action a ON a.Action_ID = m.Action_ID
 WHERE m.Aim_Id = @Aim_Id AND (date(@DateFrom) < a.Action_Start OR date(@DateTo) > a.Action_End);
SELECT raiserror('ТТ ' || @OL_id || ' не входит в промо группу') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM MP_OnInvoiceAim m
  JOIN MP_ActionOutlet ao ON ao.Action_ID = m.Action_ID WHERE m.Aim_Id = @Aim_Id AND ao.OL_id = @OL_id AND ao.isCnt = 0);
SELECT raiserror('Период пересекается с другим периодом ТТ ' || @OL_id) AS "@check" WHERE EXISTS (SELECT 1 FROM MP_OnInvoiceItem
  WHERE Aim_Id = @Aim_Id AND OL_id = @OL_id AND DateFrom <= date(@DateTo) AND DateTo >= date(@DateFrom)
    AND NOT (DateFrom = date(@DateFrom) AND DateTo = date(@DateTo)));
UPDATE MP_OnInvoiceItem SET DiscountSum = @DiscountSum, DiscountPercent = @DiscountPercent
 WHERE Aim_Id = @Aim_Id AND OL_id = @OL_id AND DateFrom = date(@DateFrom) AND DateTo = date(@DateTo);
INSERT INTO MP_OnInvoiceItem (Aim_Id, OL_id, DateFrom, DateTo, DiscountSum, DiscountPercent)
SELECT @Aim_Id, @OL_id, date(@DateFrom), date(@DateTo), @DiscountSum, @DiscountPercent WHERE NOT EXISTS (SELECT 1 FROM MP_OnInvoiceItem
  WHERE Aim_Id = @Aim_Id AND OL_id = @OL_id AND DateFrom = date(@DateFrom) AND DateTo = date(@DateTo));
