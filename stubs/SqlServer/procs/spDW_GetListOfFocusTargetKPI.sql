-- The KPIs an automatic focus target can follow.
SELECT TargetKPI_ID AS Id, KPIName AS Name FROM MM_FocusTargetKPI ORDER BY TargetKPI_ID;
