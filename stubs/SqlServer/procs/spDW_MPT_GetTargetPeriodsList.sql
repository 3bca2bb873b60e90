-- How template targets are split by time.
SELECT ID, NAME FROM MPT_TargetPeriod ORDER BY ID;
