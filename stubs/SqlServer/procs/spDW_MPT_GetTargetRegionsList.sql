-- How template targets are split by territory or outlet.
SELECT ID, NAME FROM MPT_TargetRegion ORDER BY ID;
