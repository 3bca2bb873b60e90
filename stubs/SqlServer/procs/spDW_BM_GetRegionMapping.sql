-- Region names of budget files (upper case) with the region each stands for.
SELECT UPPER(m.RegName) AS RegName, m.Region_id, t.TerritoryName AS Region_name
FROM BM_RegionMapping m JOIN DW_Territory t ON t.Territory_id = m.Region_id ORDER BY m.RegName;
