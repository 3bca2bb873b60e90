-- Supervisors (M2) that a report lists: those with at least one merchandiser of an activity type linked to the report.
SELECT DISTINCT sv.Supervisor_name, sv.Supervisor_id AS Supervisor_ID
  FROM tblSupervisors sv
  JOIN tblSyncStatus s ON s.Supervisor_ID = sv.Supervisor_id
  JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id
  JOIN SV_ReportActivityTypes ra ON ra.ActivityType = l.ActivityType
 WHERE ra.Report_id = @ReportId
 ORDER BY sv.Supervisor_name;
