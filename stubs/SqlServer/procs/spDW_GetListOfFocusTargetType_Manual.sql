-- Task texts of the country's manual focus targets whose period meets @DateFrom..@DateTo.
SELECT m.FocusTarget_ID AS TargetId, m.TaskText AS Description FROM MM_FocusTargetManual m JOIN MM_FocusTarget t ON t.FocusTarget_ID = m.FocusTarget_ID
WHERE t.Country_ID = @Country_ID AND t.StartDate <= date(@DateTo) AND t.EndDate >= date(@DateFrom);
