-- SMASH: regions (ID = territory id, root) over their M3s (ID = staff id), with DATA the name, DATA_ID the id and
-- CAN_MODIFY 0 for a locked M3.
SELECT DISTINCT t.Territory_id AS "ID:int", 0 AS "PARENT_ID:int", t.TerritoryName AS DATA, t.Territory_id AS "DATA_ID:int", 1 AS "CAN_MODIFY:bit"
FROM DW_Territory AS t JOIN DW_District AS d ON d.Region_id = t.Territory_id JOIN DW_Staff AS s ON s.District_Id = d.District_Id AND s.StaffLevel_ID = 3
UNION ALL
SELECT s.Staff_id, d.Region_id, s.StaffName, s.Staff_id, CASE WHEN s.Staff_id IN (SELECT Staff_id FROM CAPS_SMASH_LockedM3) THEN 0 ELSE 1 END
FROM DW_Staff AS s JOIN DW_District AS d ON d.District_Id = s.District_Id WHERE s.StaffLevel_ID = 3;
