-- Sets the task text of a manual focus target (an automatic one loses its KPI).
DELETE FROM MM_FocusTargetAuto WHERE FocusTarget_ID = @FocusTarget_ID;
INSERT OR REPLACE INTO MM_FocusTargetManual VALUES (@FocusTarget_ID, @TaskText);
