-- RPI outlet types (active) with their group.
SELECT OLtype_id AS OLType_id, OLGroup_id, OLtype_name AS OLType_name, Status, DLM FROM tblOutletTypes WHERE Status = 2 ORDER BY OLtype_name;
