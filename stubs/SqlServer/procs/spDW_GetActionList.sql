-- Market programmes of the country running in the month of @Date.
SELECT Action_ID AS Id, ActionName AS Name FROM MM_Action
WHERE Country_ID = @Country_ID AND DateFrom < date(@Date, 'start of month', '+1 month') AND DateTo >= date(@Date, 'start of month') ORDER BY ActionName;
