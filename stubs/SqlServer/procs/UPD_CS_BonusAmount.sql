-- AGNTProject: AP.UPD_CS_BonusAmount(@Bonus_id, @value), a NULL value switches the bonus off.
UPDATE AP.CS_BonusAmount SET value = @value WHERE Bonus_id = @Bonus_id;
