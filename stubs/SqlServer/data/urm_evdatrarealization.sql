-- EVDATRA realization report (part 029) in the report list; named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (1291, 'EVDATRA realization', 'EVDATRA', 'EVDATRAReportRealization.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
