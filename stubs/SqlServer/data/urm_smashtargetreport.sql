-- SMASH target report (part 036) in the report list; named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (1361, 'SMASH target report', 'SMASH', 'SmashTargetReport.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
