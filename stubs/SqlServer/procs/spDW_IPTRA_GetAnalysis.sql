-- Analysis: per staff member and equipment class (same filters as the action plan), the equipment, its volume and how many
-- pieces have an action in the month of @Date, and how many are to be moved.
WITH RECURSIVE sub(id) AS (SELECT @Staff_ID UNION ALL SELECT s.Staff_id FROM DW_Staff s JOIN sub ON s.Parent_id = sub.id)
SELECT st.StaffName AS "Сотрудник", c.EquipmentClassName AS "Класс", COUNT(*) AS "Оборудование:int",
       SUM(p.AvgVolume) AS "Объем, дал/мес:decimal(10,1)", COUNT(a.Action_ID) AS "С действием:int",
       SUM(CASE WHEN ac.NeedPOC = 1 THEN 1 ELSE 0 END) AS "К перемещению:int"
  FROM IPTRA_POS p
  JOIN DW_Staff st ON st.Staff_id = p.Staff_id
  JOIN DW_EquipmentClass c ON c.EquipmentClass_ID = p.EquipmentClass_ID
  LEFT JOIN IPTRA_ActionPlan a ON a.POS_ID = p.POS_ID AND a.Month = date(@Date, 'start of month')
  LEFT JOIN IPTRA_Action ac ON ac.Action_ID = a.Action_ID
 WHERE p.Staff_id IN (SELECT id FROM sub)
   AND (@ChanelType_ID IS NULL OR p.ChanelType_id = @ChanelType_ID)
   AND (@EquipmentClass_ID IS NULL OR p.EquipmentClass_ID = @EquipmentClass_ID)
 GROUP BY st.StaffName, c.EquipmentClassName ORDER BY st.StaffName, c.EquipmentClassName;
