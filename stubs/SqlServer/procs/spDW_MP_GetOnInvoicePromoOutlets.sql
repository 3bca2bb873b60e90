-- Promo group outlets of activity @Action_ID with the on-invoice goal their periods go to.
SELECT o.OL_id, o.OL_Name AS OutletName, (SELECT MIN(Aim_Id) FROM MP_OnInvoiceAim WHERE Action_ID = @Action_ID) AS "Aim_Id:int"
  FROM MP_ActionOutlet ao JOIN MP_Outlet o ON o.OL_id = ao.OL_id
 WHERE ao.Action_ID = @Action_ID AND ao.isCnt = 0 ORDER BY o.OL_Name;
