-- Saves the settings of a whole country.
INSERT OR REPLACE INTO MM_CountrySettings VALUES (@Country_Id, @SaleGracePeriod, @PackageDistributionPeriod, @ACB_Method_ID, @SR_Method_ID);
