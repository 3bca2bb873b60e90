-- Regions (territory level 3) that budgets are made for (@UserLogin NULL: the current login, who sees all regions).
SELECT Territory_id AS Region_id, TerritoryName AS Region_name FROM DW_Territory WHERE Level = 3 ORDER BY TerritoryName;
