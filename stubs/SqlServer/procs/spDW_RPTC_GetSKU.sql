-- Simple products (SKUs, LEVEL 4) under their combi products: ID, PARENT_ID, NAME, LEVEL.
SELECT Product_id AS ID, Parent_id AS "PARENT_ID:int", ProductName AS NAME, Level AS LEVEL FROM RPTC_Product WHERE Level = 4 ORDER BY ProductName;
