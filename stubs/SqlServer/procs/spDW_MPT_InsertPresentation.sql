-- Adds a file to template or activity @Action_ID; the new presentation's id.
SELECT raiserror('Шаблон не найден') AS "@check" WHERE NOT EXISTS (SELECT 1 FROM MPT_Action WHERE Action_ID = @Action_ID)
   AND NOT EXISTS (SELECT 1 FROM MP_Action WHERE Action_ID = @Action_ID);
INSERT INTO MPT_Presentation (Action_ID, Presentation_FileName, Presentation_Data) VALUES (@Action_ID, @Presentation_FileName, @Presentation_Data);
SELECT last_insert_rowid() AS Presentation_ID;
