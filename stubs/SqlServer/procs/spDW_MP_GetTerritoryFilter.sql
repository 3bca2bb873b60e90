-- Regions (territory level 3) the activity list is filtered by; @UserLogin NULL = the current login, who sees all regions here.
SELECT Territory_id, TerritoryName FROM DW_Territory WHERE Level = 3 ORDER BY TerritoryName;
