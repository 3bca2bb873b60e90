-- One activity with all its settings and its template's channel; no row for a NULL or unknown @ActionId.
SELECT a.*, t.ChanelType_ID FROM MP_Action a LEFT JOIN MP_ActionTemplate t ON t.Template_ID = a.Template_ID WHERE a.Action_ID = @ActionId;
