-- RPI outlet subtypes (active) with their type.
SELECT OLSubType_id, OLtype_id AS OLType_id, OLSubTypeName, Status, DLM FROM tblOutletSubTypes WHERE Status = 2 ORDER BY OLSubTypeName;
