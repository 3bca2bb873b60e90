-- Regions (territories of level 3).
SELECT Territory_id AS Region_ID, TerritoryName AS Region_name FROM DW_Territory WHERE Level = 3;
