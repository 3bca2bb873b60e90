-- Brands of the equipment models, as a flat list (no parent).
SELECT DISTINCT BrandID AS "ID:int", NULL AS "ParentID:int", BrandName AS Name FROM EQ_Model ORDER BY Name;
