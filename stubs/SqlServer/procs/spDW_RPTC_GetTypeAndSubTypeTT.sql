-- Active outlet types (LEVEL 1) with their subtypes (LEVEL 2) under them: ID, PARENT_ID, NAME, LEVEL.
SELECT OLtype_id AS ID, NULL AS "PARENT_ID:int", OLtype_name AS NAME, 1 AS LEVEL FROM tblOutletTypes WHERE Status = 2
UNION ALL
SELECT OLSubType_id, OLtype_id, OLSubTypeName, 2 FROM tblOutletSubTypes WHERE Status = 2
ORDER BY 4, 3;
