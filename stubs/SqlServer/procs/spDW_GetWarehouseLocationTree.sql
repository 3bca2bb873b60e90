-- Warehouse locations: regions (level 3) with the distributors' warehouses (level 7) under them.
SELECT GeographyID AS ID, NULL AS "ParentID:int", GeographyName AS Name, 3 AS Level FROM EQ_Geography WHERE Level = 3
UNION ALL
SELECT DistrID, RegionID, WarehouseName, 7 FROM EQ_Distributor
ORDER BY Level, Name;
