-- AGNTProject: AP.UPD_CS_LimitsOfSpends(@limits_id, @value, @Status), sets the status and, when given, the value.
UPDATE AP.CS_LimitsOfSpends SET value = IFNULL(@value, value), Status = @Status WHERE limits_id = @limits_id;
