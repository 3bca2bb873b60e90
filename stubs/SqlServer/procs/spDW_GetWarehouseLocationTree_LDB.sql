-- Warehouse locations of the local database (as spDW_GetWarehouseLocationTree): regions (level 3) with the distributors' warehouses (level 7) under them. Each row carries its
-- id, parent and name twice: as ID/ParentID/Name and as FieldID/FieldParentID/FieldName (with FIeldCode, wFieldID, DSM_ID).
WITH t AS (
SELECT GeographyID AS ID, NULL AS ParentID, GeographyName AS Name, 3 AS Level, GeographyCode AS Code FROM EQ_Geography WHERE Level = 3
UNION ALL
SELECT DistrID, RegionID, WarehouseName, 7, SAPCode FROM EQ_Distributor)
SELECT ID AS "ID:int", ParentID AS "ParentID:int", Name, Level AS "Level:int", ID AS "FieldID:int", ParentID AS "FieldParentID:int",
       Name AS FieldName, Code AS FIeldCode, ID AS "wFieldID:int", NULL AS "DSM_ID:int"
  FROM t
 ORDER BY Level, Name;
