-- Customers (ТС) for route management, by name; the last row, -1 'Все ТС', stands for all customers.
SELECT Cust_id, Cust_Name FROM (
  SELECT Cust_id, Cust_Name, 0 AS AllRow FROM RMT_Customer
  UNION ALL SELECT -1, 'Все ТС', 1)
ORDER BY AllRow, Cust_Name;
