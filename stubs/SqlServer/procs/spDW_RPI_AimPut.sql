-- RPI aim saved: inserted when no @RPI_Aim_ID is sent, else updated. The aim type must be in force and the period not reversed.
SELECT raiserror('Тип цели не найден') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM DW_RPI_KPI WHERE RPI_KPI_ID = @KPIType_Id AND Status = 2);
SELECT raiserror('Дата начала периода позже даты окончания') AS "@check" WHERE date(@DateStartPeriod) > date(@DateEndPeriod);
INSERT INTO DW_RPI_Aim (DateAdded, DateStartPeriod, DateApproveStartPeriod, isStartDateApproved, DateEndPeriod, DateApproveEndPeriod, isEndDateApproved,
       CreatedUser_ID, ApprovedUser_ID, Region_ID, District_ID, City_ID, DSM_ID, Supervisor_ID, Settlement_ID, Proximity_ID, ProductCn_ID, isFocused,
       OLType_ID, OLSubType_ID, OLGroup_ID, RPI_KPI_ID, KPIValue, DeviationPercent, Status, DLM, ULM)
SELECT IFNULL(@DateAdded, getdate()), @DateStartPeriod, @DateApproveStartPeriod, IFNULL(@IsStartDateApproved, 0), @DateEndPeriod, @DateApproveEndPeriod, IFNULL(@IsEndDateApproved, 0),
       @CreatedUser_Id, @ApprovedUser_Id, @Region_Id, @District_Id, @City_Id, @DSM_Id, @Supervisor_Id, @Settlement_Id, @Proximity_Id, @ProductCn_Id, IFNULL(@IsFocused, 0),
       @OLType_Id, @OLSubType_Id, @OLGroup_Id, @KPIType_Id, @KPIValue, IFNULL(@DeviationPercent, 0), 2, getdate(), (SELECT Login FROM DW_URM_User WHERE User_ID = @CreatedUser_Id)
 WHERE @RPI_Aim_ID IS NULL;
UPDATE DW_RPI_Aim
   SET DateStartPeriod = @DateStartPeriod, DateApproveStartPeriod = @DateApproveStartPeriod, isStartDateApproved = IFNULL(@IsStartDateApproved, 0),
       DateEndPeriod = @DateEndPeriod, DateApproveEndPeriod = @DateApproveEndPeriod, isEndDateApproved = IFNULL(@IsEndDateApproved, 0),
       ApprovedUser_ID = @ApprovedUser_Id, Region_ID = @Region_Id, District_ID = @District_Id, City_ID = @City_Id, DSM_ID = @DSM_Id,
       Supervisor_ID = @Supervisor_Id, Settlement_ID = @Settlement_Id, Proximity_ID = @Proximity_Id, ProductCn_ID = @ProductCn_Id, isFocused = IFNULL(@IsFocused, 0),
       OLType_ID = @OLType_Id, OLSubType_ID = @OLSubType_Id, OLGroup_ID = @OLGroup_Id, RPI_KPI_ID = @KPIType_Id, KPIValue = @KPIValue,
       DeviationPercent = IFNULL(@DeviationPercent, DeviationPercent), DLM = getdate()
 WHERE RPI_Aim_ID = @RPI_Aim_ID AND Status = 2;
