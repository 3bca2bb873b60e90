-- Outlets report (part 039): outlets joined to activities per month in the period, for a channel (NULL: all) and the staff under a node of the
-- staff tree (RM, DSM, supervisor or merchandiser id; NULL: all), with their M4..M1 managers and geography.
SELECT DISTINCT rm.RM_Name, dsm.DSM_Name, sv.Supervisor_name AS Supervisor_Name, s.MerchName, a.ActionType_Name, a.Template, a.Template_ID, a.Action_Name,
       a.Action_ID, o.OL_id AS OL_ID, o.OLName, o.OLTradingName, o.OLAddress, o.OLDeliveryAddress, strftime('%Y-%m', ao.yMonth) AS yMonth,
       CASE ao.isAdhered WHEN 1 THEN 'Да' ELSE 'Нет' END AS isAdhered, rg.Region_Name AS Region_name, cu.Cust_Name AS Cust_NAME, d.District_Name AS District_name
  FROM SV_ActionOutlets ao
  JOIN SV_Actions a ON a.Action_ID = ao.Action_ID
  JOIN SV_Outlets o ON o.OL_id = ao.OL_id
  JOIN SV_RouteOutlets ro ON ro.OL_id = o.OL_id
  JOIN SV_Routes r ON r.Route_id = ro.Route_id
  JOIN tblSyncStatus s ON s.Merch_id = r.Merch_id
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN SV_DSM dsm ON dsm.DSM_id = sv.DSM_id
  JOIN SV_RM rm ON rm.RM_id = dsm.RM_id
  JOIN SV_Cities c ON c.City_id = o.City_id
  JOIN SV_Districts d ON d.District_id = c.District_id
  JOIN SV_Regions rg ON rg.Region_id = d.Region_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
 WHERE date(ao.yMonth) BETWEEN date(@DateFrom, 'start of month') AND date(@DateTo)
   AND (@ChanelType_ID IS NULL OR a.ChanelType_ID = @ChanelType_ID)
   AND (@Staff_ID IS NULL OR @Staff_ID IN (s.Merch_id, sv.Supervisor_id, dsm.DSM_id, rm.RM_id))
 ORDER BY rm.RM_Name, dsm.DSM_Name, sv.Supervisor_name, s.MerchName, o.OL_id;
