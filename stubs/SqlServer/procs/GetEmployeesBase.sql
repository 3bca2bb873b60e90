-- AGNTProject: AP.GetEmployeesBase(@period_id, @RegionIdLst), the period's employee base of the listed regions; WorkSchema and Status are ids.
SELECT e.Sector_id, e.Period_id, r.Region_name, e.Employee_name, t.userType_name, e.ActiveFrom, e.WorkSchema_id AS WorkSchema,
 e.Salary1, e.ConstPart_sum, e.Amortization_norm, e.MileagePerMonth_fact, e.FuelConsumption_norm, e.Fuel_price,
 e.PublicTrCompensation_LimitID, e.ConnectionCompensation_LimitID, e.ConnectionTabletCompensation_LimitID,
 e.FoodCompensation_LimitID, e.StationeryCompensation_LimitID, e.WorkDays_total, e.WorkedDays_num, e.AddCompensation,
 e.VariablePartClosingPerc_fact, e.CorrectVarPartPrevP_sum, e.Comment, e.Status_id AS Status
FROM AP.EmployeesBase AS e JOIN AP.Region AS r ON r.Region_id = e.Region_id JOIN AP.UserType AS t ON t.userType_id = e.userType_id
WHERE e.Period_id = @period_id AND (@RegionIdLst IS NULL OR ',' || REPLACE(@RegionIdLst, ' ', '') || ',' LIKE '%,' || e.Region_id || ',%')
ORDER BY r.Region_name, e.Employee_name;
