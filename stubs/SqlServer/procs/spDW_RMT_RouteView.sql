-- Outlets on the routes valid at @Date of a supervisor (@entityType 2) or merchandiser (@entityType 1), for customer @cust_id
-- (0/-1: all). @TypeOfRoute 1: route outlets in visiting order with the stored distances (metres); 2: each merchandiser's
-- outlets that lie on none of his routes, as route 0 'Другие ТТ'. Rows come grouped by merchandiser, then route.
SELECT OL_id, Route_id, Merch_id, RouteName, Distance, OptDistance, MerchName, Supervisor_id,
       OLName, OLTradingName, OLAddress, OLDeliveryAddress, Latitude, Longitude
FROM (
  SELECT o.OL_id, r.Route_id, m.Merch_id, r.RouteName, r.Distance, r.OptDistance, m.MerchName, m.Supervisor_id,
         o.OLName, o.OLTradingName, o.OLAddress, o.OLDeliveryAddress, o.Latitude, o.Longitude, ro.OL_Number AS SortKey, m.MerchName AS MerchSort
  FROM RMT_Route r
  JOIN RMT_Merchandiser m ON m.Merch_id = r.Merch_id
  JOIN RMT_RouteOutlet ro ON ro.Route_id = r.Route_id
  JOIN RMT_Outlet o ON o.OL_id = ro.OL_id
  WHERE @TypeOfRoute = 1 AND r.DateFrom <= @Date
    AND ((@entityType = 2 AND m.Supervisor_id = @entityId) OR (@entityType = 1 AND m.Merch_id = @entityId))
    AND (IFNULL(@cust_id, 0) IN (0, -1) OR o.Cust_id = @cust_id)
  UNION ALL
  SELECT o.OL_id, 0, m.Merch_id, 'Другие ТТ', NULL, NULL, m.MerchName, m.Supervisor_id,
         o.OLName, o.OLTradingName, o.OLAddress, o.OLDeliveryAddress, o.Latitude, o.Longitude, o.OL_id, m.MerchName
  FROM RMT_Outlet o
  JOIN RMT_Merchandiser m ON m.Merch_id = o.Merch_id
  WHERE @TypeOfRoute = 2
    AND ((@entityType = 2 AND m.Supervisor_id = @entityId) OR (@entityType = 1 AND m.Merch_id = @entityId))
    AND (IFNULL(@cust_id, 0) IN (0, -1) OR o.Cust_id = @cust_id)
    AND NOT EXISTS (SELECT 1 FROM RMT_RouteOutlet ro JOIN RMT_Route r ON r.Route_id = ro.Route_id
                    WHERE ro.OL_id = o.OL_id AND r.Merch_id = o.Merch_id AND r.DateFrom <= @Date))
ORDER BY MerchSort, Merch_id, Route_id, SortKey;
