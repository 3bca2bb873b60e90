-- Creates an activity (an on-invoice one with its on-invoice goal); answers its new id, or ErrorNumber 1 / ErrorMessage when another
-- activity has the name.
INSERT INTO MP_Action (Template_ID, Action_Name, ActionType_ID, Action_Level, isApproved, Action_Start, Action_End, Base1_Start, Base1_End,
  Base2_Start, Base2_End, Monitoring_After_Action_Month, isBaseFromTR, Action_Description, isShowMobile, isCheckDateMobile,
  MobileCommentTemplate, isEnableMoreOneAim, MechanicPriceType_ID, Region_id, Creator)
SELECT @TemplateId, @Action_Name, @ActionType_ID, @Action_Level, @isApproved, date(@Action_Start), date(@Action_End), date(@Base1_Start),
  date(@Base1_End), date(@Base2_Start), date(@Base2_End), @Monitoring_After_Action_Month, @isBaseFromTR, @Action_Description,
  @isShowMobile, @isCheckDateMobile, @MobileCommentTemplate, @isEnableMoreOneAim, @MechanicPriceType_ID,
  (SELECT d.Region_id FROM DW_Staff s JOIN DW_District d ON d.District_Id = s.District_Id WHERE s.Login = suser_sname()), suser_sname()
 WHERE NOT EXISTS (SELECT 1 FROM MP_Action WHERE Action_Name = @Action_Name);
SELECT CASE WHEN changes() = 0 THEN 'SELECT 1 AS "ErrorNumber:int", ''Активность с таким именем уже существует'' AS ErrorMessage'
            ELSE 'SELECT ' || last_insert_rowid() || ' AS "Action_ID:int"' END AS "@@exec";
-- An on-invoice activity (type 3) gets its on-invoice goal, which its compensation periods go to.
INSERT INTO MP_OnInvoiceAim (Aim_Id, Action_ID, AimName)
SELECT (SELECT IFNULL(MAX(Aim_Id), 0) + 1 FROM MP_OnInvoiceAim), a.Action_ID, 'Скидка на накладной' FROM MP_Action a
 WHERE a.Action_Name = @Action_Name AND a.ActionType_ID = 3 AND NOT EXISTS (SELECT 1 FROM MP_OnInvoiceAim WHERE Action_ID = a.Action_ID);
