-- Active districts of the regions in @RegionsId ("(1,2)"; empty or NULL for all regions).
SELECT District_Id, District_name, Region_Id FROM tblDistricts
WHERE Status = 2
  AND (IFNULL(@RegionsId, '') = '' OR instr(replace(replace(@RegionsId, '(', ','), ')', ','), ',' || Region_Id || ',') > 0)
ORDER BY District_name;
