-- Saved route sets of supervisor @Supervisor_id, newest first.
SELECT rs.RouteSet_ID AS "RouteSet_ID:int", rs.Supervisor_id, s.Supervisor_name, rs.RouteSetDate, rs.Comment, rs.isLoad
FROM RMT_RouteSet rs JOIN RMT_Supervisor s ON s.Supervisor_id = rs.Supervisor_id
WHERE rs.Supervisor_id = @Supervisor_id
ORDER BY rs.RouteSetDate DESC;
