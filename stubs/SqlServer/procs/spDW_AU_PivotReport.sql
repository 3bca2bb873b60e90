-- One campaign's outlets and SKUs with the outlet's M4, M3, M2 and channel; an unknown campaign is an error.
SELECT raiserror('Акция не найдена') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM AU_Action WHERE Action_ID = @Action_ID);
SELECT m4.StaffName AS M4, m3.StaffName AS M3, m2.StaffName AS M2, c.ChannelName AS Channel, a.OutletName, a.SKU, a.PlanQty, a.FactQty
FROM AU_ActionOutlet a
JOIN DW_Staff m2 ON m2.Staff_id = a.Staff_id
JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
JOIN DW_Staff m4 ON m4.Staff_id = m3.Parent_id
JOIN DW_Channel c ON c.Channel_id = a.Channel_id
WHERE a.Action_ID = @Action_ID
ORDER BY 1, 2, 3, 5, 6;
