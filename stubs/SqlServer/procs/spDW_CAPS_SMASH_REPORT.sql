-- SMASH: target, fact and execution of the M2s and M1s under the M3s of @M3_List (comma separated ids) for the periods
-- from @Start_Target_id to @End_Target_id (by start date); the salary of each: the level's maximum (M2 60000, M1 40000)
-- times the execution, capped at 120%, and the range of its achievement.
SELECT Year AS "Year:int", Month, Region, M3, M2, M1, FIO, PersonalLevel, ChannelM3, ChannelPersonal, Target AS "Target:decimal",
 Fact AS "Fact:decimal", Execution AS "Execution:float", MaxZP AS "MaxZP:decimal", FactZP AS "FactZP:decimal",
 ROUND(100.0 * FactZP / MaxZP, 1) AS "SalaryAchivementPercent:float",
 CASE WHEN FactZP < 0.8 * MaxZP THEN '0-80%' WHEN FactZP < MaxZP THEN '80-100%' ELSE '100%+' END AS SalaryAchivementPercentRange,
 1 AS "PersonalCount:int"
FROM (SELECT p.Target_start, strftime('%Y', p.Target_start) AS Year, strftime('%Y-%m', p.Target_start) AS Month, t.TerritoryName AS Region,
 m3.StaffName AS M3, CASE WHEN s.StaffLevel_ID = 2 THEN s.StaffName ELSE par.StaffName END AS M2,
 CASE WHEN s.StaffLevel_ID = 1 THEN s.StaffName END AS M1, s.StaffName AS FIO, s.StaffLevel_ID,
 'M' || s.StaffLevel_ID AS PersonalLevel, cm3.ChannelName AS ChannelM3, cs.ChannelName AS ChannelPersonal,
 r.TargetValue AS Target, r.FactValue AS Fact, ROUND(100.0 * r.FactValue / r.TargetValue, 1) AS Execution,
 CASE WHEN s.StaffLevel_ID = 2 THEN 60000 ELSE 40000 END AS MaxZP,
 ROUND(CASE WHEN s.StaffLevel_ID = 2 THEN 60000 ELSE 40000 END * MIN(1.0 * r.FactValue / r.TargetValue, 1.2), 0) AS FactZP
FROM CAPS_SMASH_Result AS r
 JOIN CAPS_SMASH_Period AS p ON p.Target_ID = r.Target_ID
 JOIN DW_Staff AS s ON s.Staff_id = r.Staff_id
 JOIN DW_Staff AS par ON par.Staff_id = s.Parent_id
 JOIN DW_Staff AS m3 ON m3.StaffLevel_ID = 3 AND (m3.Staff_id = s.Parent_id OR m3.Staff_id = par.Parent_id)
 JOIN DW_District AS d ON d.District_Id = m3.District_Id
 JOIN DW_Territory AS t ON t.Territory_id = d.Region_id
 LEFT JOIN DW_Channel AS cm3 ON cm3.Channel_id = m3.Channel_id
 LEFT JOIN DW_Channel AS cs ON cs.Channel_id = s.Channel_id
WHERE instr(',' || @M3_List || ',', ',' || m3.Staff_id || ',') > 0
 AND p.Target_start BETWEEN (SELECT Target_start FROM CAPS_SMASH_Period WHERE Target_ID = @Start_Target_id)
 AND (SELECT Target_start FROM CAPS_SMASH_Period WHERE Target_ID = @End_Target_id))
ORDER BY Target_start, Region, M3, StaffLevel_ID DESC, FIO;
