-- Merchandisers (M1) that a report lists: those with an activity type linked to the report.
SELECT DISTINCT s.Merch_id, s.MerchName, l.ActivityType, s.Supervisor_ID
  FROM tblSyncStatus s
  JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id
  JOIN SV_ReportActivityTypes ra ON ra.ActivityType = l.ActivityType
 WHERE ra.Report_id = @ReportId
 ORDER BY s.MerchName;
