-- AGNTProject: AP.INS_CS_LimitsOfSpends(@period_id, @value_code, @value), adds an active limit.
SELECT raiserror('Лимит должен быть больше нуля') WHERE @value IS NULL OR @value <= 0;
INSERT INTO AP.CS_LimitsOfSpends (limits_id, period_id, value_code, value, Status)
SELECT IFNULL(MAX(limits_id), 0) + 1, @period_id, @value_code, @value, 2 FROM AP.CS_LimitsOfSpends;
