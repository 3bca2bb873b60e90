-- Access level of the current login to the budgets (BM_Access); 0 when the login is not listed.
SELECT IFNULL((SELECT AccessLevel FROM BM_Access WHERE Login = suser_sname()), 0) AS "AccessLevel:int";
