-- RPI global lookup values (all, with their status).
SELECT TableName, FieldName, LKey, LValue, Notes, Status, DLM FROM tblGlobalLookup ORDER BY TableName, FieldName, LKey;
