-- Presentations of template or activity @Action_ID with their size in bytes.
SELECT Presentation_ID, Presentation_FileName, length(Presentation_Data) AS "Size:int" FROM MPT_Presentation
WHERE Action_ID = @Action_ID ORDER BY Presentation_ID;
