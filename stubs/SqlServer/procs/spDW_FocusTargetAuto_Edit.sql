-- Sets the KPI and product of an automatic focus target (a manual one loses its task text).
DELETE FROM MM_FocusTargetManual WHERE FocusTarget_ID = @FocusTarget_ID;
INSERT OR REPLACE INTO MM_FocusTargetAuto VALUES (@FocusTarget_ID, @TargetKPI_ID, @ProductCn_ID);
