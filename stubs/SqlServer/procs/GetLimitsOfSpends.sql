-- AGNTProject: AP.GetLimitsOfSpends(@period_id), the period's spending limits, active (Status 2) or not.
SELECT limits_id, value_code, value, Status = 2 AS "isActive:bit" FROM AP.CS_LimitsOfSpends
WHERE period_id = @period_id ORDER BY value_code, value;
