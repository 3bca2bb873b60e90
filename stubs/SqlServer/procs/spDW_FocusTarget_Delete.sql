DELETE FROM MM_FocusTargetManual WHERE FocusTarget_ID = @FocusTarget_ID;
DELETE FROM MM_FocusTargetAuto WHERE FocusTarget_ID = @FocusTarget_ID;
DELETE FROM MM_FocusTarget WHERE FocusTarget_ID = @FocusTarget_ID;
