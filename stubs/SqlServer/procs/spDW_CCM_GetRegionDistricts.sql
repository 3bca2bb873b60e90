-- Sales districts of the region.
SELECT District_Id AS District_ID, District_name FROM DW_District WHERE Region_id = @Region_ID ORDER BY District_name;
