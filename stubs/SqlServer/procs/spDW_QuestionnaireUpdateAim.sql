-- Sets the questionnaire item of aim @AimID (and its reverse execution flag when sent); 1 when saved.
DELETE FROM MPT_AimQuestion WHERE Aim_ID = @AimID;
INSERT INTO MPT_AimQuestion VALUES (@AimID, upper(@DocItm));
UPDATE MPT_Aim SET IsInReverseExec = IFNULL(@IsInReverseExec, IsInReverseExec), AimType_Id = @AimTypeID WHERE Aim_ID = @AimID;
SELECT 1 AS "Saved:int";
