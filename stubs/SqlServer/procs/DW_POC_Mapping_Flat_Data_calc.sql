-- POC mapping data of a wave, one row per outlet, for the M4s in @Staff_M4 ("(10, 20)") and the channels in @Channel_Type.
SELECT w.WaveName AS Wave, m4.StaffName AS M4, m3.StaffName AS M3, m2.StaffName AS M2, c.ChannelName AS Channel,
       o.POC_ID, o.OutletName, o.Address, o.OutletType, o.Volume, o.Seats, o.Cathegory, o.Covered
FROM POC_Outlet o
JOIN POC_Wave w ON w.Wave_ID = o.Wave_ID
JOIN DW_Staff m2 ON m2.Staff_id = o.Staff_id
JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
JOIN DW_Staff m4 ON m4.Staff_id = m3.Parent_id
JOIN DW_Channel c ON c.Channel_id = o.Channel_id
WHERE o.Wave_ID = @wave_ID
  AND instr(',' || replace(replace(replace(@Staff_M4, '(', ''), ')', ''), ' ', '') || ',', ',' || m4.Staff_id || ',') > 0
  AND instr(',' || replace(replace(replace(@Channel_Type, '(', ''), ')', ''), ' ', '') || ',', ',' || o.Channel_id || ',') > 0
ORDER BY m4.StaffName, m3.StaffName, m2.StaffName, o.OutletName;
