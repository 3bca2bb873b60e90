-- CAPS subtargets of the country for the month of @Date, with the plan column each is bound to (NULL when none).
SELECT s.Subtarget_id AS SubtargetId, s.SubtargetName AS Name, (SELECT MIN(b.Column_ID) FROM MM_CapsSubtargetColumn b WHERE b.Subtarget_id = s.Subtarget_id) AS "ColumnId:int"
FROM MM_CapsSubtarget s WHERE s.Country_ID = @Country_ID AND s.Date = date(@Date, 'start of month') ORDER BY s.Subtarget_id;
