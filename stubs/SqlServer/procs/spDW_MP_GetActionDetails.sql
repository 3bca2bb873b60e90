-- One activity with all its settings; no row for a NULL or unknown @ActionId.
SELECT * FROM MP_Action WHERE Action_ID = @ActionId;
