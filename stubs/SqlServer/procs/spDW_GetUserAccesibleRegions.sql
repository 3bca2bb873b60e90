-- The regions the calling login may see: id first, then name.
SELECT t.Territory_id AS Region_id, t.TerritoryName AS Region_name
FROM DW_Territory t
JOIN DW_UserRegionAccess a ON a.Region_id = t.Territory_id AND a.Login = suser_sname()
WHERE t.Level = 3
ORDER BY t.TerritoryName;
