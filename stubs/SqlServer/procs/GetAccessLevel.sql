-- AGNTProject: AP.GetAccessLevel, the access level of the current login (0 when it has none).
SELECT IFNULL((SELECT AccessLevel FROM AP.UserAccess WHERE login = suser_sname()), 0) AS "AccessLevel:int";
