-- 1 when the current login (or every login, '*') may write the report.
SELECT EXISTS (SELECT 1 FROM URM_UserAccess
               WHERE Object_ID = @Object_ID AND CanWrite = 1 AND Login IN ('*', suser_sname())) AS "CanWrite:int";
