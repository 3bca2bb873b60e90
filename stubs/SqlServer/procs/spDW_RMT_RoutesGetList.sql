-- Routes of merchandiser @MerchId with the number of their outlets.
SELECT r.Route_id, r.RouteName, r.Merch_id, (SELECT COUNT(*) FROM RMT_RouteOutlet ro WHERE ro.Route_id = r.Route_id) AS "OutletCount:int"
FROM RMT_Route r WHERE r.Merch_id = @MerchId ORDER BY r.RouteName;
