-- AGNTProject: AP.INS_CS_BonusAmount(@period_id, @userType_id, @userLevel, @value), one bonus per type and level.
SELECT raiserror('Бонус для этого типа и уровня уже задан') WHERE EXISTS (SELECT 1 FROM AP.CS_BonusAmount
 WHERE period_id = @period_id AND userType_id = @userType_id AND userLevel = @userLevel);
INSERT INTO AP.CS_BonusAmount (Bonus_id, period_id, userType_id, userLevel, value)
SELECT IFNULL(MAX(Bonus_id), 0) + 1, @period_id, @userType_id, @userLevel, @value FROM AP.CS_BonusAmount;
