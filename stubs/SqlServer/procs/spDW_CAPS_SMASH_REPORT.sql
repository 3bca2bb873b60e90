-- SMASH: target, fact and execution of the M2s and M1s under the M3s of @M3_List (comma separated ids) for the periods
-- from @Start_Target_id to @End_Target_id (by start date).
SELECT strftime('%Y', p.Target_start) AS "Year:int", p.DateName AS Month, t.TerritoryName AS Region, m3.StaffName AS M3,
 s.StaffName AS FIO, 'M' || s.StaffLevel_ID AS PersonalLevel, r.TargetValue AS "Target:decimal", r.FactValue AS "Fact:decimal",
 ROUND(100.0 * r.FactValue / r.TargetValue, 1) AS "Execution:float"
FROM CAPS_SMASH_Result AS r
 JOIN CAPS_SMASH_Period AS p ON p.Target_ID = r.Target_ID
 JOIN DW_Staff AS s ON s.Staff_id = r.Staff_id
 JOIN DW_Staff AS m3 ON m3.StaffLevel_ID = 3 AND (m3.Staff_id = s.Parent_id OR m3.Staff_id = (SELECT Parent_id FROM DW_Staff WHERE Staff_id = s.Parent_id))
 JOIN DW_District AS d ON d.District_Id = m3.District_Id
 JOIN DW_Territory AS t ON t.Territory_id = d.Region_id
WHERE instr(',' || @M3_List || ',', ',' || m3.Staff_id || ',') > 0
 AND p.Target_start BETWEEN (SELECT Target_start FROM CAPS_SMASH_Period WHERE Target_ID = @Start_Target_id)
 AND (SELECT Target_start FROM CAPS_SMASH_Period WHERE Target_ID = @End_Target_id)
ORDER BY p.Target_start, t.TerritoryName, m3.StaffName, s.StaffLevel_ID DESC, s.StaffName;
