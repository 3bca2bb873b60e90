-- The action plan of the month of @Date: the equipment of the outlets served by @Staff_ID and the staff under them, of channel
-- type @ChanelType_ID and class @EquipmentClass_ID (NULL: all), with its action of that month (none yet: empty).
WITH RECURSIVE sub(id) AS (SELECT @Staff_ID UNION ALL SELECT s.Staff_id FROM DW_Staff s JOIN sub ON s.Parent_id = sub.id)
SELECT p.POS_ID, p.Invent_No AS "Инв. номер", c.EquipmentClassName AS "Класс", p.OLName AS "ТТ", st.StaffName AS "Сотрудник",
       p.AvgVolume AS "Объем, дал/мес", a.Action_ID, ac.ActionName, a.ReallocationOL_ID, r.OLName AS ReallocationOLName,
       a.Responsible_ID, sv.Supervisor_name AS ResponsibleName, a.Status_ID, ss.StatusName
  FROM IPTRA_POS p
  JOIN DW_Staff st ON st.Staff_id = p.Staff_id
  JOIN DW_EquipmentClass c ON c.EquipmentClass_ID = p.EquipmentClass_ID
  LEFT JOIN IPTRA_ActionPlan a ON a.POS_ID = p.POS_ID AND a.Month = date(@Date, 'start of month')
  LEFT JOIN IPTRA_Action ac ON ac.Action_ID = a.Action_ID
  LEFT JOIN IPTRA_ReallocationPOC r ON r.OL_ID = a.ReallocationOL_ID
  LEFT JOIN tblSupervisors sv ON sv.Supervisor_id = a.Responsible_ID
  LEFT JOIN IPTRA_Status ss ON ss.Status_ID = a.Status_ID
 WHERE p.Staff_id IN (SELECT id FROM sub)
   AND (@ChanelType_ID IS NULL OR p.ChanelType_id = @ChanelType_ID)
   AND (@EquipmentClass_ID IS NULL OR p.EquipmentClass_ID = @EquipmentClass_ID)
 ORDER BY p.POS_ID;
