-- AGNTProject: AP.GetRegionDistrib(@Distr_id, @ShowAll), the regions a distributor works in (NULL: any distributor); inactive links only with @ShowAll = 1.
SELECT DISTINCT r.Region_id, r.Region_name FROM AP.DistribRegion AS dr JOIN AP.Region AS r ON r.Region_id = dr.Region_id
WHERE (@Distr_id IS NULL OR dr.distr_id = @Distr_id) AND (dr.Status = 2 OR @ShowAll = 1)
ORDER BY r.Region_name;
