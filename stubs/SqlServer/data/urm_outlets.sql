-- Outlets report (parts 020, 039): its row in the report list.
INSERT INTO URM_Object VALUES (3901, 'Outlets report', 'Outlets', 'Ixvonex.Reports.Outlets.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
