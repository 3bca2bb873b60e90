-- POC mapping data of a wave for the M4s in @Staff_M4 ("(10, 20)") and the channels in @Channel_Type ("1, 2"):
-- the outlets counted and their volume summed by M4, M3, channel, outlet type and category.
SELECT m4.StaffName AS M4, m3.StaffName AS M3, c.ChannelName AS Channel, o.OutletType, IFNULL(o.Cathegory, '-') AS Cathegory,
       COUNT(*) AS POCCount, SUM(o.Volume) AS "Volume:float", SUM(o.Seats) AS Seats
FROM POC_Outlet o
JOIN DW_Staff m2 ON m2.Staff_id = o.Staff_id
JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
JOIN DW_Staff m4 ON m4.Staff_id = m3.Parent_id
JOIN DW_Channel c ON c.Channel_id = o.Channel_id
WHERE o.Wave_ID = @wave_ID
  AND instr(',' || replace(replace(replace(@Staff_M4, '(', ''), ')', ''), ' ', '') || ',', ',' || m4.Staff_id || ',') > 0
  AND instr(',' || replace(replace(replace(@Channel_Type, '(', ''), ')', ''), ' ', '') || ',', ',' || o.Channel_id || ',') > 0
GROUP BY m4.StaffName, m3.StaffName, c.ChannelName, o.OutletType, IFNULL(o.Cathegory, '-')
ORDER BY 1, 2, 3, 4, 5;
