-- Focus targets of the country whose period meets @DateFrom..@DateTo.
SELECT FocusTarget_ID AS TargetId, M3_ID AS M3Id, FocusTargetName AS TargetName, IsManualTarget AS IsManual, DateCreated AS CreationDate,
       StartDate, EndDate, ChannelMask
FROM MM_FocusTarget WHERE Country_ID = @Country_ID AND StartDate <= date(@DateTo) AND EndDate >= date(@DateFrom) ORDER BY StartDate, FocusTarget_ID;
