-- The template of activity @ActionId, else template @TemplateId: its type, price type, default monitoring months and channel.
SELECT t.Template_ID, t.TemplateName, t.ActionType_ID, y.ActionTypeName, t.MechanicPriceType_ID, t.Monitoring_After_Action_Month, t.ChanelType_ID
  FROM MP_ActionTemplate t LEFT JOIN MP_ActionType y ON y.ActionType_ID = t.ActionType_ID
 WHERE t.Template_ID = IFNULL((SELECT Template_ID FROM MP_Action WHERE Action_ID = @ActionId), @TemplateId);
