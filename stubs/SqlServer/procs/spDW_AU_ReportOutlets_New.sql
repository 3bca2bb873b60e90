-- Outlets report (part 039): outlets joined to activities per month in the period, for the M1 of a channel (NULL: all) under a node
-- of the staff tree (spDW_StaffTree's ID: M5, M4, M3, M2 or M1; NULL: all), with their M4..M1 managers and geography.
SELECT DISTINCT m4.StaffName AS RM_Name, m3.StaffName AS DSM_Name, m2.StaffName AS Supervisor_Name, m1.StaffName AS MerchName, a.ActionType_Name,
       a.Template, a.Template_ID, a.Action_Name, a.Action_ID, o.OL_id AS OL_ID, o.OLName, o.OLTradingName, o.OLAddress, o.OLDeliveryAddress,
       strftime('%Y-%m', ao.yMonth) AS yMonth, CASE ao.isAdhered WHEN 1 THEN 'Да' ELSE 'Нет' END AS isAdhered, rg.Region_Name AS Region_name,
       cu.Cust_Name AS Cust_NAME, d.District_Name AS District_name
  FROM SV_ActionOutlets ao
  JOIN SV_Actions a ON a.Action_ID = ao.Action_ID
  JOIN SV_Outlets o ON o.OL_id = ao.OL_id
  JOIN AU_OutletStaff os ON os.OL_id = o.OL_id
  JOIN DW_Staff m1 ON m1.Staff_id = os.Staff_id
  JOIN DW_Staff m2 ON m2.Staff_id = m1.Parent_id
  JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
  JOIN DW_Staff m4 ON m4.Staff_id = m3.Parent_id
  JOIN SV_Cities c ON c.City_id = o.City_id
  JOIN SV_Districts d ON d.District_id = c.District_id
  JOIN SV_Regions rg ON rg.Region_id = d.Region_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
 WHERE date(ao.yMonth) BETWEEN date(@DateFrom, 'start of month') AND date(@DateTo)
   AND (@ChanelType_ID IS NULL OR m1.Channel_id = @ChanelType_ID)
   AND (@Staff_ID IS NULL OR @Staff_ID IN (m1.Staff_id, m2.Staff_id, m3.Staff_id, m4.Staff_id, m4.Parent_id))
 ORDER BY m4.StaffName, m3.StaffName, m2.StaffName, m1.StaffName, o.OL_id;
