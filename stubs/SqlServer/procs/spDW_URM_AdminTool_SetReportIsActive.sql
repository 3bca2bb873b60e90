-- Activates the report and answers with a message naming it (no row if the id is unknown).
UPDATE URM_Object SET IsActive = 1 WHERE Object_ID = @Object_ID;
SELECT 'Report ' || ObjectName || ' is active' AS Message FROM URM_Object WHERE Object_ID = @Object_ID;
