-- The login's access levels to contract management (none: no rows).
SELECT ACCESS_LEVEL FROM CM_Access WHERE LOGIN = suser_sname();
