-- KPI and product of the country's automatic focus targets whose period meets @DateFrom..@DateTo.
SELECT a.FocusTarget_ID AS TargetId, a.TargetKPI_ID AS TargetTypeId, a.ProductCn_ID AS Products FROM MM_FocusTargetAuto a JOIN MM_FocusTarget t ON t.FocusTarget_ID = a.FocusTarget_ID
WHERE t.Country_ID = @Country_ID AND t.StartDate <= date(@DateTo) AND t.EndDate >= date(@DateFrom);
