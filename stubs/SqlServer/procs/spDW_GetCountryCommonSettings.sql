-- The settings of a whole country (zeros where none are saved yet).
SELECT IFNULL(s.SaleGracePeriod, 0) AS SalesGracePeriod, IFNULL(s.PackageDistributionPeriod, 0) AS PackageDistributionPeriod,
       IFNULL(s.ACB_Method_ID, 0) AS AkbCalcMethodId, IFNULL(s.SR_Method_ID, 0) AS SrCalcMethodId
FROM MM_Country c LEFT JOIN MM_CountrySettings s ON s.Country_ID = c.Country_ID WHERE c.Country_ID = @Country_Id;
