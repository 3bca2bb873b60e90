-- Outlets of activity @Action_ID: its promo group, or its control group when @ShowControlOutlets is 1.
SELECT o.OL_id, o.OL_Name, o.OL_Address, r.TerritoryName AS Region, ao.isConfirmed, ao.Volume, ao.Comment
  FROM MP_ActionOutlet ao JOIN MP_Outlet o ON o.OL_id = ao.OL_id LEFT JOIN DW_Territory r ON r.Territory_id = o.Region_id
 WHERE ao.Action_ID = @Action_ID AND ao.isCnt = IFNULL(@ShowControlOutlets, 0)
 ORDER BY o.OL_Name;
