-- AGNTProject: AP.GetLimitsOfSpendsByCode(@period_id, @value_code, @ShowAll), one compensation's limits; inactive ones only with @ShowAll = 1.
SELECT limits_id, value FROM AP.CS_LimitsOfSpends
WHERE period_id = @period_id AND value_code = @value_code AND (Status = 2 OR @ShowAll = 1) ORDER BY value;
