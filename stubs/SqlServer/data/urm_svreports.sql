-- SV reports (part 037): its row in the report list (report 3701, whose activity types are in svreports.sql).
INSERT INTO URM_Object VALUES (3701, 'SV reports', 'SV', 'Ixvonex.Reports.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
