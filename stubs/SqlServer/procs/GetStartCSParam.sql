-- AGNTProject: AP.GetStartCSParam(@period, @country_id), the period's state for a country; no row when the country has no settings in it.
SELECT p.Period_id, s.Country_id, p.Status, p.DateFrom, p.DateTo, COUNT(*) AS Settings_count
FROM AP.Period AS p JOIN AP.CS_CountrySettings AS s ON s.period_id = p.Period_id AND s.Country_id = @country_id
WHERE p.Period_id = @period
GROUP BY p.Period_id, s.Country_id, p.Status, p.DateFrom, p.DateTo;
