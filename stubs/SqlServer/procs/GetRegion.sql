-- AGNTProject: AP.GetRegion(@period), active regions; with a period only those of the countries in it.
SELECT r.Region_id, r.Region_name, r.Country_id FROM AP.Region AS r
WHERE r.Status = 2 AND (@period IS NULL OR r.Country_id IN (SELECT s.Country_id FROM AP.CS_CountrySettings AS s WHERE s.period_id = @period))
ORDER BY r.Region_name;
