-- RPI supervisors with their DSM.
SELECT s.Supervisor_id AS Supervisor_ID, s.Supervisor_name, s.DSM_id AS DSM_ID, d.DSM_Name
  FROM tblSupervisors s LEFT JOIN tblDSM d ON d.DSM_Id = s.DSM_id ORDER BY s.Supervisor_name;
