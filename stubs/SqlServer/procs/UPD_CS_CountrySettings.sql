-- AGNTProject: AP.UPD_CS_CountrySettings(@сountrySettings_id, @value); the parameter's first letter is Cyrillic, as the caller sends it.
UPDATE AP.CS_CountrySettings SET value = @value WHERE countrySettings_id = @сountrySettings_id;
