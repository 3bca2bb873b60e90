-- The market programme templates module in the report list.
INSERT INTO URM_Object VALUES (1251, 'Шаблоны маркетинговых программ', 'Шаблоны МП', 'MPTemplates.dll', NULL, NULL, 1, 1, 1, '1.0.0.0', 'NETDLLMODULE', 0);
INSERT INTO URM_UserAccess VALUES ('*', 1251, 1);
