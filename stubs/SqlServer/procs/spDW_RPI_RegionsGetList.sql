-- RPI regions (active) with their country and regional manager.
SELECT Region_Id, Region_name, Country_Id, ULM, DLM, Status, RM_Id FROM tblRegions WHERE Status = 2 ORDER BY Region_name;
