-- Merchandisers (М1) of supervisor @SupervisorId with their home point; with a customer (@cust_id not NULL/-1) only those
-- with an outlet of that customer.
SELECT m.Merch_id, m.MerchName, m.Supervisor_id, m.Latitude, m.Longitude
FROM RMT_Merchandiser m
WHERE m.Supervisor_id = @SupervisorId
  AND (IFNULL(@cust_id, -1) = -1 OR EXISTS (SELECT 1 FROM RMT_Outlet o WHERE o.Merch_id = m.Merch_id AND o.Cust_id = @cust_id))
ORDER BY m.MerchName;
