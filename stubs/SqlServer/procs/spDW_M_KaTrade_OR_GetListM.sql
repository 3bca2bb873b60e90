-- KA (off-trade) staff: the supervisors (@MType 'M2'), or the working merchandisers of a supervisor (@MType 'M1'; all of
-- them when @SPV_id is NULL).
SELECT sv.Supervisor_id AS ID, sv.Supervisor_name AS Name FROM tblSupervisors sv
 WHERE @MType = 'M2' AND EXISTS (SELECT 1 FROM tblSyncStatus s JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id
                                  WHERE s.Supervisor_ID = sv.Supervisor_id AND l.ActivityType = 1 AND s.MerchStatus = 1)
UNION ALL
SELECT s.Merch_id, s.MerchName FROM tblSyncStatus s JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id
 WHERE @MType = 'M1' AND l.ActivityType = 1 AND s.MerchStatus = 1 AND (@SPV_id IS NULL OR s.Supervisor_ID = @SPV_id)
ORDER BY 2;
