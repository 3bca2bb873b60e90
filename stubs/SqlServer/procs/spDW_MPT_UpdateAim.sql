-- Saves aim @Id of template @Action_ID (NULL @Id: a new aim) and returns its id in @Aim_Id; a template that allows one aim only refuses a second.
SELECT raiserror('Шаблон не найден') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM MPT_Action WHERE Action_ID = @Action_ID);
SELECT raiserror('Шаблон допускает только одну цель') AS "@check"
WHERE @Id IS NULL AND EXISTS (SELECT 1 FROM MPT_Action WHERE Action_ID = @Action_ID AND IFNULL(isEnableMoreOneAim, 0) = 0)
  AND EXISTS (SELECT 1 FROM MPT_Aim WHERE Action_ID = @Action_ID);
UPDATE MPT_Aim SET Aim_Name = @Aim_Name, AimType_Id = @AimType_Id, isUseInCompleted = @isUseInCompleted, isPeriodCalcAim = @isPeriodCalcAim,
  FactCalcPeriod = @FactCalcPeriod, FactCalcType = @FactCalcType, isUseAimValue = @isUseAimValue, IsInReverseExec = @IsInReverseExec,
  isAccPerfOfTargetVal = @isAccPerfOfTargetVal
WHERE Aim_ID = @Id;
INSERT INTO MPT_Aim (Action_ID, Aim_Name, AimType_Id, isUseInCompleted, isPeriodCalcAim, FactCalcPeriod, FactCalcType, isUseAimValue, IsInReverseExec, isAccPerfOfTargetVal)
SELECT @Action_ID, @Aim_Name, @AimType_Id, @isUseInCompleted, @isPeriodCalcAim, @FactCalcPeriod, @FactCalcType, @isUseAimValue, @IsInReverseExec, @isAccPerfOfTargetVal
WHERE @Id IS NULL;
SELECT CASE WHEN @Id IS NULL THEN last_insert_rowid() ELSE @Id END AS "@Aim_Id";
