-- The contract management modules in the report list.
INSERT INTO URM_Object VALUES (1131, 'Управление договорами', 'Договоры', 'ContractMgmt.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
INSERT INTO URM_UserAccess VALUES ('*', 1131, 1);
