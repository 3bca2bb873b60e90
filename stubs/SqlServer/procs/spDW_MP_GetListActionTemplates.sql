-- Activity templates a new activity is made from.
SELECT Template_ID, TemplateName, ActionType_ID FROM MP_ActionTemplate ORDER BY TemplateName;
