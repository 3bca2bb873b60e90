-- Active settlements of the districts in @DistrictsId ("(11,12)"; empty or NULL for all); @IsCity '1' keeps only cities.
SELECT City_Id AS ID, City_name FROM tblCities
WHERE Status = 2
  AND (IFNULL(@DistrictsId, '') = '' OR instr(replace(replace(@DistrictsId, '(', ','), ')', ','), ',' || District_Id || ',') > 0)
  AND (IFNULL(@IsCity, '') <> '1' OR Settlement_id = 1)
ORDER BY City_name;
