-- Deletes one presentation; the number of rows deleted.
DELETE FROM MPT_Presentation WHERE Presentation_ID = @Presentation_ID;
SELECT changes() AS "Deleted:int";
