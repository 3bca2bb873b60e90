-- Adds (@FocusTarget_ID <= 0) or changes a focus target; returns its id.
SELECT raiserror('Дата окончания раньше даты начала') AS "@check" WHERE date(@EndDate) < date(@StartDate);
UPDATE MM_FocusTarget SET M3_ID = @M3_ID, FocusTargetName = @FocusTargetName, IsManualTarget = @IsManualTarget, StartDate = date(@StartDate), EndDate = date(@EndDate), ChannelMask = @ChannelMask
WHERE FocusTarget_ID = @FocusTarget_ID;
INSERT INTO MM_FocusTarget (Country_ID, M3_ID, FocusTargetName, IsManualTarget, DateCreated, StartDate, EndDate, ChannelMask)
SELECT @CountryID, @M3_ID, @FocusTargetName, @IsManualTarget, getdate(), date(@StartDate), date(@EndDate), @ChannelMask WHERE IFNULL(@FocusTarget_ID, 0) <= 0;
SELECT CASE WHEN IFNULL(@FocusTarget_ID, 0) > 0 THEN @FocusTarget_ID ELSE last_insert_rowid() END AS "FocusTarget_ID:int";
