-- Questionnaire filling of a wave's outlets for the M4s in @Staff_M4 ("(10, 20)") and channels in @Channel_TypeM3 ("(1, 2)"),
-- one row per outlet (Total 1, Filled 1 when its questionnaire is filled); @NotAccntUncovTerr = 1 leaves out outlets of
-- uncovered territory.
SELECT m4.StaffName AS M4, m3.StaffName AS M3, m2.StaffName AS M2, c.ChannelName AS Channel, 'Анкета' AS FieldName,
       o.POC_ID, o.OutletName, 1 AS Total, IFNULL(q.Filled, 0) AS Filled
FROM POC_Outlet o
LEFT JOIN POC_Questionnaire q ON q.POC_ID = o.POC_ID
JOIN DW_Staff m2 ON m2.Staff_id = o.Staff_id
JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
JOIN DW_Staff m4 ON m4.Staff_id = m3.Parent_id
JOIN DW_Channel c ON c.Channel_id = o.Channel_id
WHERE o.Wave_ID = @wave_ID
  AND (IFNULL(@NotAccntUncovTerr, 0) = 0 OR o.Covered = 1)
  AND instr(',' || replace(replace(replace(@Staff_M4, '(', ''), ')', ''), ' ', '') || ',', ',' || m4.Staff_id || ',') > 0
  AND instr(',' || replace(replace(replace(@Channel_TypeM3, '(', ''), ')', ''), ' ', '') || ',', ',' || o.Channel_id || ',') > 0
ORDER BY m4.StaffName, m3.StaffName, o.POC_ID;
