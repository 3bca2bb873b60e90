-- Deletes the report and the access rows that depend on it.
DELETE FROM URM_UserAccess WHERE Object_ID = @Object_ID;
DELETE FROM URM_Object WHERE Object_ID = @Object_ID;
