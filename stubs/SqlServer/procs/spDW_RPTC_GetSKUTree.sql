-- Product levels above the SKUs: LOB (1), format (2), combi product (3): ID, PARENT_ID, NAME, LEVEL.
SELECT Product_id AS ID, Parent_id AS "PARENT_ID:int", ProductName AS NAME, Level AS LEVEL FROM RPTC_Product WHERE Level < 4 ORDER BY Level, ProductName;
