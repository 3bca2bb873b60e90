-- The roles of the calling login.
SELECT Role_ID AS RoleId, RoleName FROM MM_UserRoles WHERE Login = suser_sname() ORDER BY Role_ID;
