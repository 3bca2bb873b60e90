-- AGNTProject: AP.GetCountrySettings(@period_id), every country's settings in the period; a NULL value is switched off.
SELECT s.countrySettings_id, c.Country_name, s.setting_code, s.setting_name, s.value, s.value IS NOT NULL AS "isActive:bit"
FROM AP.CS_CountrySettings AS s JOIN AP.Country AS c ON c.Country_id = s.Country_id
WHERE s.period_id = @period_id ORDER BY c.Country_name, s.setting_code;
