-- On-invoice compensation periods of activity @Action_ID's goals, per outlet.
SELECT i.Item_id, i.Aim_Id, i.OL_id, o.OL_Name AS OutletName, i.DateFrom, i.DateTo, i.DiscountSum, i.DiscountPercent
  FROM MP_OnInvoiceItem i JOIN MP_OnInvoiceAim a ON a.Aim_Id = i.Aim_Id LEFT JOIN MP_Outlet o ON o.OL_id = i.OL_id
 WHERE a.Action_ID = @Action_ID ORDER BY o.OL_Name, i.DateFrom;
