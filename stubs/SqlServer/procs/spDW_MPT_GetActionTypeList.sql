-- Activity (template) types.
SELECT ActionType_ID, ActionType_Name FROM MPT_ActionType ORDER BY ActionType_ID;
