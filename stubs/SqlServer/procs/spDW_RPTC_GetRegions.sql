-- Active regions for the RPTC report's region list.
SELECT Region_Id, Region_name FROM tblRegions WHERE Status = 2 ORDER BY Region_name;
