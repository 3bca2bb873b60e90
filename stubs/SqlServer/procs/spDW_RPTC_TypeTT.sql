-- Outlet categories: ID, NAME.
SELECT Category_id AS ID, CategoryName AS NAME FROM RPTC_Category ORDER BY CategoryName;
