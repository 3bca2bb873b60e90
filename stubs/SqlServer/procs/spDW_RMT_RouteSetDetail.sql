-- Routes of saved set @RouteSet_ID, columns as spDW_RMT_RouteView. @TypeOfRoute 1: the set's route outlets in saved order with
-- the saved distances (metres); 2: outlets of the set supervisor's merchandisers (of the set's customer) on none of their
-- routes in the set, as route 0 'Другие ТТ'.
SELECT OL_id, Route_id, Merch_id, RouteName, Distance, OptDistance, MerchName, Supervisor_id,
       OLName, OLTradingName, OLAddress, OLDeliveryAddress, Latitude, Longitude
FROM (
  SELECT o.OL_id, d.Route_ID AS Route_id, m.Merch_id, IFNULL(r.RouteName, 'Маршрут ' || d.Route_ID) AS RouteName, sr.Distance, sr.OptDistance,
         m.MerchName, m.Supervisor_id, o.OLName, o.OLTradingName, o.OLAddress, o.OLDeliveryAddress, o.Latitude, o.Longitude,
         d.Ol_Number AS SortKey, m.MerchName AS MerchSort
  FROM RMT_RouteSetDetail d
  JOIN RMT_Merchandiser m ON m.Merch_id = d.Merch_ID
  JOIN RMT_Outlet o ON o.OL_id = d.Ol_Id
  LEFT JOIN RMT_Route r ON r.Route_id = d.Route_ID
  LEFT JOIN RMT_RouteSetRoute sr ON sr.RouteSet_ID = d.RouteSet_ID AND sr.Route_ID = d.Route_ID
  WHERE @TypeOfRoute = 1 AND d.RouteSet_ID = @RouteSet_ID
  UNION ALL
  SELECT o.OL_id, 0, m.Merch_id, 'Другие ТТ', NULL, NULL, m.MerchName, m.Supervisor_id,
         o.OLName, o.OLTradingName, o.OLAddress, o.OLDeliveryAddress, o.Latitude, o.Longitude, o.OL_id, m.MerchName
  FROM RMT_RouteSet rs
  JOIN RMT_Merchandiser m ON m.Supervisor_id = rs.Supervisor_id
  JOIN RMT_Outlet o ON o.Merch_id = m.Merch_id
  WHERE @TypeOfRoute = 2 AND rs.RouteSet_ID = @RouteSet_ID
    AND (IFNULL(rs.cust_id, 0) IN (0, -1) OR o.Cust_id = rs.cust_id)
    AND NOT EXISTS (SELECT 1 FROM RMT_RouteSetDetail d WHERE d.RouteSet_ID = rs.RouteSet_ID AND d.Merch_ID = m.Merch_id AND d.Ol_Id = o.OL_id))
ORDER BY MerchSort, Merch_id, Route_id, SortKey;
