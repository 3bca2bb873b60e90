-- AGNTProject: AP.GetLastOpenPeriod(@period_id), start date of the latest open period up to the given one (NULL when none is open).
SELECT MAX(p.DateFrom) AS "LastOpen:datetime" FROM AP.Period AS p
WHERE p.Status = 1 AND p.DateFrom <= (SELECT DateFrom FROM AP.Period WHERE Period_id = @period_id);
