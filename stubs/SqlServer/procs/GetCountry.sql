-- AGNTProject: AP.GetCountry(@period), the countries that have settings in the period.
SELECT c.Country_id, c.Country_name FROM AP.Country AS c
WHERE EXISTS (SELECT 1 FROM AP.CS_CountrySettings AS s WHERE s.Country_id = c.Country_id AND s.period_id = @period)
ORDER BY c.Country_name;
