-- Promo outlets of activity @Action_ID with their on-invoice periods; an outlet without one gets a new row (Item_id 0) over the
-- activity's dates with no discount, to be filled in.
SELECT IFNULL(i.Item_id, 0) AS "Item_id:int", IFNULL(i.Aim_Id, (SELECT MIN(Aim_Id) FROM MP_OnInvoiceAim WHERE Action_ID = @Action_ID)) AS "Aim_Id:int",
       o.OL_id, o.OL_Name AS OutletName, IFNULL(i.DateFrom, a.Action_Start) AS "DateFrom:datetime", IFNULL(i.DateTo, a.Action_End) AS "DateTo:datetime",
       IFNULL(i.DiscountSum, 0) AS "DiscountSum:decimal(12,2)", IFNULL(i.DiscountPercent, 0) AS "DiscountPercent:decimal(5,2)"
  FROM MP_ActionOutlet ao JOIN MP_Action a ON a.Action_ID = ao.Action_ID JOIN MP_Outlet o ON o.OL_id = ao.OL_id
  LEFT JOIN (SELECT it.* FROM MP_OnInvoiceItem it JOIN MP_OnInvoiceAim am ON am.Aim_Id = it.Aim_Id WHERE am.Action_ID = @Action_ID) i ON i.OL_id = ao.OL_id
 WHERE ao.Action_ID = @Action_ID AND ao.isCnt = 0 ORDER BY o.OL_Name, i.DateFrom;
