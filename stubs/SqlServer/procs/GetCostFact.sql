-- AGNTProject: AP.GetCostFact(@period_id, @RegionIdLst), actual costs per region: fixed part paid, compensations, fuel, variable part (country's percent of salary times its closing), additions, corrections, partner payments.
WITH emp AS (
 SELECT e.Region_id, IFNULL(e.ConstPart_sum, 0) AS constPart,
  IFNULL((SELECT SUM(l.value) FROM AP.CS_LimitsOfSpends AS l WHERE l.limits_id IN (e.PublicTrCompensation_LimitID, e.ConnectionCompensation_LimitID,
   e.ConnectionTabletCompensation_LimitID, e.FoodCompensation_LimitID, e.StationeryCompensation_LimitID)), 0) AS comp,
  IFNULL(e.MileagePerMonth_fact * e.FuelConsumption_norm / 100.0 * e.Fuel_price, 0) AS fuel,
  IFNULL(e.Salary1 * (SELECT s.value FROM AP.CS_CountrySettings AS s JOIN AP.Region AS rc ON rc.Country_id = s.Country_id
   WHERE rc.Region_id = e.Region_id AND s.period_id = e.Period_id AND s.setting_code = 'VarPartPerc') / 100.0 * e.VariablePartClosingPerc_fact / 100.0, 0) AS varPart,
  IFNULL(e.AddCompensation, 0) + IFNULL(e.CorrectVarPartPrevP_sum, 0) AS additions
 FROM AP.EmployeesBase AS e
 WHERE e.Period_id = @period_id
   AND (@RegionIdLst IS NULL OR ',' || REPLACE(@RegionIdLst, ' ', '') || ',' LIKE '%,' || e.Region_id || ',%')),
pay AS (
 SELECT pwp.Region_id, SUM(pwp.amount) AS amount FROM AP.PaymentWithPartner AS pwp JOIN AP.Period AS p ON p.Period_id = @period_id
 WHERE pwp.Status = 2 AND pwp.date_from <= p.DateTo AND (pwp.date_to IS NULL OR pwp.date_to >= p.DateFrom)
 GROUP BY pwp.Region_id)
SELECT r.Region_name,
 ROUND(SUM(emp.constPart), 2) AS "ConstPart:decimal(14,2)",
 ROUND(SUM(emp.comp), 2) AS "Compensations:decimal(14,2)",
 ROUND(SUM(emp.fuel), 2) AS "Fuel:decimal(14,2)",
 ROUND(SUM(emp.varPart), 2) AS "VariablePart:decimal(14,2)",
 ROUND(SUM(emp.additions), 2) AS "Additions:decimal(14,2)",
 IFNULL(pay.amount, 0) AS "PartnerPayments:decimal(14,2)",
 ROUND(SUM(emp.constPart + emp.comp + emp.fuel + emp.varPart + emp.additions) + IFNULL(pay.amount, 0), 2) AS "Total:decimal(14,2)"
FROM emp JOIN AP.Region AS r ON r.Region_id = emp.Region_id LEFT JOIN pay ON pay.Region_id = emp.Region_id
GROUP BY r.Region_id, r.Region_name, pay.amount
ORDER BY r.Region_name;
