-- The contract clients module in the report list.
INSERT INTO URM_Object VALUES (1121, 'Клиенты договоров', 'Клиенты', 'ContractMgmtClients.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
INSERT INTO URM_UserAccess VALUES ('*', 1121, 1);
