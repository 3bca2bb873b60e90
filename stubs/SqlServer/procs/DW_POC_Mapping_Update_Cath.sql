-- Recalculates the category of a wave's outlets for the M4s in @Staff_M4 and the channels in @Channel_Type from their
-- volume: A from 500 dal, B from 150 dal, else C.
UPDATE POC_Outlet SET Cathegory = CASE WHEN Volume >= 500 THEN 'A' WHEN Volume >= 150 THEN 'B' ELSE 'C' END
WHERE Wave_ID = @wave_ID
  AND instr(',' || replace(replace(replace(@Channel_Type, '(', ''), ')', ''), ' ', '') || ',', ',' || Channel_id || ',') > 0
  AND Staff_id IN (SELECT m2.Staff_id FROM DW_Staff m2 JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
                   WHERE instr(',' || replace(replace(replace(@Staff_M4, '(', ''), ')', ''), ' ', '') || ',', ',' || m3.Parent_id || ',') > 0);
