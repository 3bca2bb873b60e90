-- AGNTProject: AP.GetAmortization(@period_id), amortization rate per user type and level; a NULL value is switched off.
SELECT a.amortization_id, a.userType_id, t.userType_name, a.userLevel, a.value, a.value IS NOT NULL AS "isActive:bit"
FROM AP.CS_Amortization AS a JOIN AP.UserType AS t ON t.userType_id = a.userType_id
WHERE a.period_id = @period_id ORDER BY a.userType_id, a.userLevel;
