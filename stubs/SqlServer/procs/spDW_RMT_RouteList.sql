-- Routes of a merchandiser (@entityType 1) or of all merchandisers of a supervisor (@entityType 2), by name.
SELECT r.Route_id, r.RouteName, r.Merch_id
FROM RMT_Route r JOIN RMT_Merchandiser m ON m.Merch_id = r.Merch_id
WHERE (@entityType = 1 AND r.Merch_id = @entityId) OR (@entityType = 2 AND m.Supervisor_id = @entityId)
ORDER BY r.Merch_id, r.RouteName;
