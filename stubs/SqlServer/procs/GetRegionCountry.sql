-- AGNTProject: AP.GetRegionCountry(@country_id), the country's active regions.
SELECT Region_id, Region_name FROM AP.Region WHERE Country_id = @country_id AND Status = 2 ORDER BY Region_name;
