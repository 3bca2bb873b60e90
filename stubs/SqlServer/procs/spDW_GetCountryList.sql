SELECT Country_ID AS Id, CountryName AS Name FROM MM_Country ORDER BY Country_ID;
