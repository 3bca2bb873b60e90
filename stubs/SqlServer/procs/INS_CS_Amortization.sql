-- AGNTProject: AP.INS_CS_Amortization(@period_id, @userType_id, @userLevel, @value), one rate per type and level.
SELECT raiserror('Амортизация для этого типа и уровня уже задана') WHERE EXISTS (SELECT 1 FROM AP.CS_Amortization
 WHERE period_id = @period_id AND userType_id = @userType_id AND userLevel = @userLevel);
INSERT INTO AP.CS_Amortization (amortization_id, period_id, userType_id, userLevel, value)
SELECT IFNULL(MAX(amortization_id), 0) + 1, @period_id, @userType_id, @userLevel, @value FROM AP.CS_Amortization;
