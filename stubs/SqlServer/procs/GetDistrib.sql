-- AGNTProject: AP.GetDistrib(@period_id, @ShowAll, @RegionIdLst), distributors working in the listed regions (comma separated ids; NULL: all); inactive ones only with @ShowAll = 1.
SELECT DISTINCT d.distr_id, d.distr_name, d.Status FROM AP.Distributor AS d JOIN AP.DistribRegion AS dr ON dr.distr_id = d.distr_id
WHERE (@RegionIdLst IS NULL OR ',' || REPLACE(@RegionIdLst, ' ', '') || ',' LIKE '%,' || dr.Region_id || ',%')
  AND ((d.Status = 2 AND dr.Status = 2) OR @ShowAll = 1)
ORDER BY d.distr_name;
