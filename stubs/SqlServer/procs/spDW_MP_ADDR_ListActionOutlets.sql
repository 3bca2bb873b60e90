-- Outlets of activity @Action_ID: its promo group, or its control group when @ShowControlOutlets is 1, with the activation status
-- and decline reason each was given.
SELECT o.OL_id, o.OL_Name, o.OL_Address, r.TerritoryName AS Region, ao.isConfirmed, ao.Volume, ao.Comment,
       st.ActivationStatusName AS ActivationStatus, dr.DeclineReasonName AS DeclineReason
  FROM MP_ActionOutlet ao JOIN MP_Outlet o ON o.OL_id = ao.OL_id LEFT JOIN DW_Territory r ON r.Territory_id = o.Region_id
  LEFT JOIN MP_ActionOutletState s ON s.Action_ID = ao.Action_ID AND s.OL_id = ao.OL_id
  LEFT JOIN MP_ActivationStatus st ON st.ActivationStatus_ID = s.ActivationStatus_ID
  LEFT JOIN MP_DeclineReason dr ON dr.DeclineReason_ID = s.DeclineReason_ID
 WHERE ao.Action_ID = @Action_ID AND ao.isCnt = IFNULL(@ShowControlOutlets, 0)
 ORDER BY o.OL_Name;
