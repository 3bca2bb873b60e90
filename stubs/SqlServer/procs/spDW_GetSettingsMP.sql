-- Market programmes chosen for each M3 of the country for the month of @Date.
SELECT s.M3_ID AS M3Id, s.Action_ID AS ActionId, a.ActionName FROM MM_SettingsMP s JOIN MM_Action a ON a.Action_ID = s.Action_ID
WHERE s.Country_ID = @Country_ID AND s.Date = date(@Date, 'start of month') ORDER BY s.M3_ID, a.ActionName;
