-- Customers (trade companies) with their country.
SELECT Cust_Id, Cust_NAME, Country_id FROM PTRW_Customers ORDER BY Cust_NAME;
