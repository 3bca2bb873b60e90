-- dbo.fnDW_URM_GetUserLevel(login): the report user level of a login (parts 029 and 035).
SELECT UserLevel FROM DW_URM_User WHERE Login = @arg1;
