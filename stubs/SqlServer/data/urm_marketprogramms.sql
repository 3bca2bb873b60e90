-- The market programmes module in the report list.
INSERT INTO URM_Object VALUES (1241, 'Маркетинговые программы', 'Маркетинговые программы', 'MarketProgramms.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
INSERT INTO URM_UserAccess VALUES ('*', 1241, 1);
