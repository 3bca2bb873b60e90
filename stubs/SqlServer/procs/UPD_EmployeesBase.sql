-- AGNTProject: AP.UPD_EmployeesBase, applies the rows staged (as text) in the session's #UPDEmpBaseIn to the employee base.
-- Rows of a closed period, unknown employees, bad dates, unknown schedules or statuses, or more days worked than working days
-- are marked isNotValid and left out. Returns every staged row with its error (NULL when saved).
UPDATE "#UPDEmpBaseIn" AS t SET isNotValid = 1
WHERE IFNULL((SELECT p.Status FROM AP.Period AS p WHERE p.Period_id = t.Period_id), 0) <> 1
   OR NOT EXISTS (SELECT 1 FROM AP.EmployeesBase AS e WHERE e.Sector_id = t.Sector_id AND e.Period_id = t.Period_id)
   OR (t.ActiveFrom IS NOT NULL AND (length(t.ActiveFrom) <> 8 OR t.ActiveFrom GLOB '*[^0-9]*'))
   OR NOT EXISTS (SELECT 1 FROM AP.WorkSchema AS w WHERE w.WorkSchema_name = t.WorkSchema)
   OR NOT EXISTS (SELECT 1 FROM AP.StatusSector AS s WHERE s.Status_name = t.Status)
   OR CAST(t.WorkedDays_num AS int) > CAST(t.WorkDays_total AS int);

UPDATE AP.EmployeesBase AS e SET
 ActiveFrom = CASE WHEN t.ActiveFrom IS NULL THEN NULL ELSE substr(t.ActiveFrom, 1, 4) || '-' || substr(t.ActiveFrom, 5, 2) || '-' || substr(t.ActiveFrom, 7, 2) END,
 WorkSchema_id = (SELECT w.WorkSchema_id FROM AP.WorkSchema AS w WHERE w.WorkSchema_name = t.WorkSchema),
 Salary1 = CAST(t.Salary1 AS REAL), ConstPart_sum = CAST(t.ConstPart_sum AS REAL), Amortization_norm = CAST(t.Amortization_norm AS REAL),
 MileagePerMonth_fact = CAST(t.MileagePerMonth_fact AS int), FuelConsumption_norm = CAST(t.FuelConsumption_norm AS REAL), Fuel_price = CAST(t.Fuel_price AS REAL),
 PublicTrCompensation_LimitID = (SELECT l.limits_id FROM AP.CS_LimitsOfSpends AS l WHERE l.period_id = t.Period_id AND l.value_code = 'PublicTr' AND l.Status = 2 AND l.value = CAST(t.PublicTrCompensation_val AS int) ORDER BY l.limits_id LIMIT 1),
 ConnectionCompensation_LimitID = (SELECT l.limits_id FROM AP.CS_LimitsOfSpends AS l WHERE l.period_id = t.Period_id AND l.value_code = 'Connection' AND l.Status = 2 AND l.value = CAST(t.ConnectionCompensation_val AS int) ORDER BY l.limits_id LIMIT 1),
 ConnectionTabletCompensation_LimitID = (SELECT l.limits_id FROM AP.CS_LimitsOfSpends AS l WHERE l.period_id = t.Period_id AND l.value_code = 'ConnectionTablet' AND l.Status = 2 AND l.value = CAST(t.ConnectionTabletCompensation_val AS int) ORDER BY l.limits_id LIMIT 1),
 FoodCompensation_LimitID = (SELECT l.limits_id FROM AP.CS_LimitsOfSpends AS l WHERE l.period_id = t.Period_id AND l.value_code = 'Food' AND l.Status = 2 AND l.value = CAST(t.FoodCompensation_val AS int) ORDER BY l.limits_id LIMIT 1),
 StationeryCompensation_LimitID = (SELECT l.limits_id FROM AP.CS_LimitsOfSpends AS l WHERE l.period_id = t.Period_id AND l.value_code = 'Stationery' AND l.Status = 2 AND l.value = CAST(t.StationeryCompensation_val AS int) ORDER BY l.limits_id LIMIT 1),
 WorkDays_total = CAST(t.WorkDays_total AS int), WorkedDays_num = CAST(t.WorkedDays_num AS int), AddCompensation = CAST(t.AddCompensation AS REAL),
 VariablePartClosingPerc_fact = CAST(t.VariablePartClosingPerc_fact AS REAL), CorrectVarPartPrevP_sum = CAST(t.CorrectVarPartPrevP_sum AS REAL),
 Comment = t.Comment,
 Status_id = (SELECT s.Status_id FROM AP.StatusSector AS s WHERE s.Status_name = t.Status)
FROM "#UPDEmpBaseIn" AS t
WHERE t.isNotValid = 0 AND e.Sector_id = t.Sector_id AND e.Period_id = t.Period_id;

SELECT t.Sector_id, t.Period_id, e.Employee_name,
 CASE WHEN t.isNotValid = 0 THEN NULL
      WHEN IFNULL((SELECT p.Status FROM AP.Period AS p WHERE p.Period_id = t.Period_id), 0) <> 1 THEN 'Период закрыт'
      WHEN e.Sector_id IS NULL THEN 'Сотрудник не найден'
      WHEN t.ActiveFrom IS NOT NULL AND (length(t.ActiveFrom) <> 8 OR t.ActiveFrom GLOB '*[^0-9]*') THEN 'Неверная дата начала'
      WHEN NOT EXISTS (SELECT 1 FROM AP.WorkSchema AS w WHERE w.WorkSchema_name = t.WorkSchema) THEN 'Неизвестный график работы'
      WHEN NOT EXISTS (SELECT 1 FROM AP.StatusSector AS s WHERE s.Status_name = t.Status) THEN 'Неизвестный статус'
      ELSE 'Отработано больше рабочих дней' END AS "Error:nvarchar"
FROM "#UPDEmpBaseIn" AS t LEFT JOIN AP.EmployeesBase AS e ON e.Sector_id = t.Sector_id AND e.Period_id = t.Period_id
ORDER BY t.Sector_id;
