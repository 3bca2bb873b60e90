-- Working merchandisers (M1): all of them, or those under one supervisor (@entityType 2 with @Supervisor_id).
SELECT Merch_id, MerchName, Supervisor_ID AS Supervisor_id FROM tblSyncStatus
 WHERE MerchStatus = 1 AND (@Supervisor_id IS NULL OR IFNULL(@entityType, 2) <> 2 OR Supervisor_ID = @Supervisor_id)
 ORDER BY MerchName;
