-- Takes the outlets of the comma-separated list away from the client.
UPDATE CM_Outlet SET CLIENT_ID = NULL
WHERE CLIENT_ID = @CLIENT_ID AND ',' || REPLACE(@OUTLETS_LIST, ' ', '') || ',' LIKE '%,' || OL_ID || ',%';
