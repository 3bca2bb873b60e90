-- Outlets of route @RouteId in visiting order.
SELECT o.OL_id, ro.OL_Number, o.OLName, o.OLAddress, o.Latitude, o.Longitude
FROM RMT_RouteOutlet ro JOIN RMT_Outlet o ON o.OL_id = ro.OL_id
WHERE ro.Route_id = @RouteId ORDER BY ro.OL_Number;
