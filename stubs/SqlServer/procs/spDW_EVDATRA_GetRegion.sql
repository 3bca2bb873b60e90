-- EVDATRA: the regions (territory level 3): ID and name.
SELECT Territory_id AS Region_ID, TerritoryName AS RegionName FROM DW_Territory WHERE Level = 3 ORDER BY TerritoryName;
