-- RPI cities (active).
SELECT City_Id, City_name, District_Id, ULM, DLM, Status, CntArea_id, City_shortname, Settlement_id, Population_id FROM tblCities WHERE Status = 2 ORDER BY City_name;
