-- Binds each unbound CAPS subtarget of the country and month to the general plan column of the same name.
INSERT INTO MM_CapsSubtargetColumn
SELECT s.Subtarget_id, c.Column_ID FROM MM_CapsSubtarget s
JOIN MM_PlanColumn c ON c.Country_ID = s.Country_ID AND c.Date = s.Date AND c.PlanType = 'G' AND c.ColumnName = s.SubtargetName
WHERE s.Country_ID = @Country_ID AND s.Date = date(@date, 'start of month')
  AND NOT EXISTS (SELECT 1 FROM MM_CapsSubtargetColumn b WHERE b.Subtarget_id = s.Subtarget_id);
