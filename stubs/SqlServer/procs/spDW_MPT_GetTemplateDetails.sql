-- All settings of template @Action_ID.
SELECT * FROM MPT_Action WHERE Action_ID = @Action_ID;
