-- The customers (networks) whose outlets are on the routes of a supervisor's merchandisers, comma separated.
SELECT group_concat(Cust_Name, ', ') AS CustName FROM (
  SELECT DISTINCT c.Cust_Name FROM tblSyncStatus s JOIN SV_Routes r ON r.Merch_id = s.Merch_id
    JOIN SV_RouteOutlets ro ON ro.Route_id = r.Route_id JOIN SV_Outlets o ON o.OL_id = ro.OL_id
    JOIN SV_Customers c ON c.Cust_id = o.Cust_id
   WHERE s.Supervisor_ID = @SPV_ID ORDER BY c.Cust_Name);
