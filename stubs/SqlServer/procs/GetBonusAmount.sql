-- AGNTProject: AP.GetBonusAmount(@period_id), bonus per user type and level; a NULL value is switched off.
SELECT b.Bonus_id, b.userType_id, t.userType_name, b.userLevel, b.value, b.value IS NOT NULL AS "isActive:bit"
FROM AP.CS_BonusAmount AS b JOIN AP.UserType AS t ON t.userType_id = b.userType_id
WHERE b.period_id = @period_id ORDER BY b.userType_id, b.userLevel;
