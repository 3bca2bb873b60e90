-- The file of one presentation.
SELECT Presentation_Data FROM MPT_Presentation WHERE Presentation_ID = @Presentation_ID;
