-- Saves activity @ActionId; answers its id, or ErrorNumber 1 / ErrorMessage when another activity has the name.
UPDATE MP_Action SET Action_Name = @Action_Name, ActionType_ID = @ActionType_ID, Action_Level = @Action_Level, isApproved = @isApproved,
  Action_Start = date(@Action_Start), Action_End = date(@Action_End), Base1_Start = date(@Base1_Start), Base1_End = date(@Base1_End),
  Base2_Start = date(@Base2_Start), Base2_End = date(@Base2_End), Monitoring_After_Action_Month = @Monitoring_After_Action_Month,
  isBaseFromTR = @isBaseFromTR, Action_Description = @Action_Description, isShowMobile = @isShowMobile,
  isCheckDateMobile = @isCheckDateMobile, MobileCommentTemplate = @MobileCommentTemplate, isEnableMoreOneAim = @isEnableMoreOneAim,
  MarketTrend = @MarketTrend, Uplift_Plan = @Uplift_Plan, MidMACOPerDKL_Plan = @MidMACOPerDKL_Plan, Outlet_Qnt = @Outlet_Qnt,
  PlannedOutletConnections = @PlannedOutletConnections, MechanicPriceType_ID = @MechanicPriceType_ID
 WHERE Action_ID = @ActionId AND NOT EXISTS (SELECT 1 FROM MP_Action WHERE Action_Name = @Action_Name AND Action_ID <> @ActionId);
SELECT CASE WHEN changes() = 0 THEN 'SELECT 1 AS "ErrorNumber:int", ''Активность с таким именем уже существует'' AS ErrorMessage'
            ELSE 'SELECT ' || @ActionId || ' AS "Action_ID:int"' END AS "@@exec";
