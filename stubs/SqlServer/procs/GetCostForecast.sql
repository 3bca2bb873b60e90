-- AGNTProject: AP.GetCostForecast(@period_id, @bonusPersent, @RegionIdLst), planned costs per region: salaries, compensation limits, fuel, bonus as a percent of salaries, partner payments.
WITH emp AS (
 SELECT e.Region_id, e.Salary1,
  IFNULL((SELECT SUM(l.value) FROM AP.CS_LimitsOfSpends AS l WHERE l.limits_id IN (e.PublicTrCompensation_LimitID, e.ConnectionCompensation_LimitID,
   e.ConnectionTabletCompensation_LimitID, e.FoodCompensation_LimitID, e.StationeryCompensation_LimitID)), 0) AS comp,
  IFNULL(e.MileagePerMonth_fact * e.FuelConsumption_norm / 100.0 * e.Fuel_price, 0) AS fuel
 FROM AP.EmployeesBase AS e
 WHERE e.Period_id = @period_id AND e.Status_id = 2
   AND (@RegionIdLst IS NULL OR ',' || REPLACE(@RegionIdLst, ' ', '') || ',' LIKE '%,' || e.Region_id || ',%')),
pay AS (
 SELECT pwp.Region_id, SUM(pwp.amount) AS amount FROM AP.PaymentWithPartner AS pwp JOIN AP.Period AS p ON p.Period_id = @period_id
 WHERE pwp.Status = 2 AND pwp.date_from <= p.DateTo AND (pwp.date_to IS NULL OR pwp.date_to >= p.DateFrom)
 GROUP BY pwp.Region_id)
SELECT r.Region_name, COUNT(*) AS "Employees:int",
 ROUND(SUM(emp.Salary1), 2) AS "Salary:decimal(14,2)",
 ROUND(SUM(emp.comp), 2) AS "Compensations:decimal(14,2)",
 ROUND(SUM(emp.fuel), 2) AS "Fuel:decimal(14,2)",
 ROUND(SUM(emp.Salary1) * @bonusPersent / 100.0, 2) AS "Bonus:decimal(14,2)",
 IFNULL(pay.amount, 0) AS "PartnerPayments:decimal(14,2)",
 ROUND(SUM(emp.Salary1) + SUM(emp.comp) + SUM(emp.fuel) + SUM(emp.Salary1) * @bonusPersent / 100.0 + IFNULL(pay.amount, 0), 2) AS "Total:decimal(14,2)"
FROM emp JOIN AP.Region AS r ON r.Region_id = emp.Region_id LEFT JOIN pay ON pay.Region_id = emp.Region_id
GROUP BY r.Region_id, r.Region_name, pay.amount
ORDER BY r.Region_name;
