-- Manufacturers of the equipment models, as a flat list (no parent).
SELECT DISTINCT ManufacturerID AS "ID:int", NULL AS "ParentID:int", Manufacturer AS Name FROM EQ_Model ORDER BY Name;
