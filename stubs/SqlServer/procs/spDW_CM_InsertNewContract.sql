-- Creates a contract in status "new" for the client, responsible: the current login's staff member; returns its id.
INSERT INTO CM_Contract (CLIENT_ID, CHANNEL_ID, PLANNED_SIGN_DATE, CONTRACT_LENGTH, CONTRACT_SUM, STATUS_ID, RESPONSIBLE, CREATED, ALLOW_ADD_SKU, VOLUME_PLAN)
SELECT @CLIENT_ID, @CHANNEL_ID, substr(@PLANNED_SIGN_DATE, 1, 10), @CONTRACT_LENGTH, 0, 1,
       IFNULL((SELECT StaffName FROM DW_Staff WHERE Login = suser_sname()), suser_sname()), getdate(), 0, 0
WHERE EXISTS (SELECT 1 FROM CM_Client WHERE ID = @CLIENT_ID);
SELECT CASE WHEN changes() > 0 THEN last_insert_rowid() ELSE 0 END AS "ID:int";
