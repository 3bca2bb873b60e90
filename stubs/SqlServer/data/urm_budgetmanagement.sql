-- Budget management (part 010) in the report list; named urm_* to load after urm.sql.
INSERT INTO URM_Object VALUES (1010, 'Управление бюджетами', 'Бюджеты', 'BudgetManagement.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
