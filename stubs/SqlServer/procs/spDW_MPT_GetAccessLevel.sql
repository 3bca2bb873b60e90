-- The login's access to the templates (0 read only, 2 read/write, 4 approve); 0 for a login not listed.
SELECT IFNULL((SELECT MAX(ACCESS_LEVEL) FROM MPT_Access WHERE LOGIN = suser_sname()), 0) AS "ACCESS_LEVEL:int";
