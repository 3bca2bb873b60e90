-- Gives the outlets of the comma-separated list to the client; returns the outlets that could not be given: RESULT 1 no such outlet,
-- 2 held by another client.
WITH RECURSIVE ids(id, rest) AS (
  SELECT NULL, REPLACE(@OUTLETS_LIST, ' ', '') || ','
  UNION ALL SELECT CAST(substr(rest, 1, instr(rest, ',') - 1) AS integer), substr(rest, instr(rest, ',') + 1) FROM ids WHERE rest <> '')
SELECT i.id AS "OL_ID:bigint", CASE WHEN o.OL_ID IS NULL THEN 1 ELSE 2 END AS "RESULT:int"
FROM ids i LEFT JOIN CM_Outlet o ON o.OL_ID = i.id
WHERE i.id > 0 AND (o.OL_ID IS NULL OR (o.CLIENT_ID IS NOT NULL AND o.CLIENT_ID <> @CLIENT_ID));
UPDATE CM_Outlet SET CLIENT_ID = @CLIENT_ID
WHERE CLIENT_ID IS NULL AND ',' || REPLACE(@OUTLETS_LIST, ' ', '') || ',' LIKE '%,' || OL_ID || ',%';
