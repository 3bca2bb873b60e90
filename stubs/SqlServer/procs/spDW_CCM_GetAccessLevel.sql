-- The login's access level to contract clients: 2 read/write, 0 read only (also when the login has no access row).
SELECT IFNULL((SELECT MAX(ACCESS_LEVEL) FROM CM_Access WHERE LOGIN = suser_sname()), 0) AS "ACCESS_LEVEL:int";
