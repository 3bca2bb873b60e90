-- Supervisors (М2) of customer @cust_id; NULL: of every customer with their own customer id, -1: of every customer with
-- Cust_id -1 (one row per supervisor and customer, so a supervisor of two customers comes twice).
SELECT s.Supervisor_id, s.Supervisor_name, COALESCE(@cust_id, sc.Cust_id) AS "Cust_id:int", s.country_id
FROM RMT_Supervisor s JOIN RMT_SupervisorCustomer sc ON sc.Supervisor_id = s.Supervisor_id
WHERE @cust_id IS NULL OR @cust_id = -1 OR sc.Cust_id = @cust_id
ORDER BY s.Supervisor_name, sc.Cust_id;
