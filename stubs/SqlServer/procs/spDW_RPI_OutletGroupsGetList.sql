-- RPI outlet groups (active).
SELECT OLGroup_id, OLGroup_name, Status, DLM FROM tblOutletGroups WHERE Status = 2 ORDER BY OLGroup_name;
