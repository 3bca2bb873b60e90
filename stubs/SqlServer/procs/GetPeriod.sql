-- AGNTProject: AP.GetPeriod, every calculation period in date order.
SELECT Period_id, Period_name, DateFrom, DateTo, Status FROM AP.Period ORDER BY DateFrom;
