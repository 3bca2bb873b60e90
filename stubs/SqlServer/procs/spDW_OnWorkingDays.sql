-- Working days (Monday to Friday, not a holiday) of the month of @Date: all of them (WorkDays) and those up to @Date (WD).
WITH RECURSIVE d(day) AS (SELECT date(@Date, 'start of month') UNION ALL
  SELECT date(day, '+1 day') FROM d WHERE day < date(@Date, 'start of month', '+1 month', '-1 day'))
SELECT COUNT(*) AS "WorkDays:int", SUM(CASE WHEN day <= date(@Date) THEN 1 ELSE 0 END) AS "WD:int"
  FROM d WHERE strftime('%w', day) NOT IN ('0', '6') AND day NOT IN (SELECT Date FROM DW_Holidays);
