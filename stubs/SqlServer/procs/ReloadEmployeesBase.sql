-- AGNTProject: AP.ReloadEmployeesBase(@Period_id, @isFullRecalc, @debug), recalculation of an open period's employee base (the callers run only the partial one):
-- the fuel price comes from the country's setting and the fixed part is the salary for the days worked.
SELECT raiserror('Период закрыт: пересчёт невозможен') WHERE IFNULL((SELECT Status FROM AP.Period WHERE Period_id = @Period_id), 0) <> 1;
UPDATE AP.EmployeesBase SET Fuel_price = (SELECT s.value FROM AP.CS_CountrySettings AS s JOIN AP.Region AS r ON r.Country_id = s.Country_id
  WHERE r.Region_id = AP.EmployeesBase.Region_id AND s.period_id = @Period_id AND s.setting_code = 'FuelPrice')
WHERE Period_id = @Period_id AND FuelConsumption_norm IS NOT NULL;
UPDATE AP.EmployeesBase SET ConstPart_sum = ROUND(Salary1 * 1.0 * WorkedDays_num / WorkDays_total, 2)
WHERE Period_id = @Period_id AND WorkDays_total > 0;
