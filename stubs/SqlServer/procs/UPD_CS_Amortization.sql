-- AGNTProject: AP.UPD_CS_Amortization(@amortization_id, @value), a NULL value switches the rate off.
UPDATE AP.CS_Amortization SET value = @value WHERE amortization_id = @amortization_id;
