-- Customer levels the template @Action_ID allows.
SELECT l.Level_ID, l.LevelName FROM MP_TemplateLevel tl JOIN MP_Level l ON l.Level_ID = tl.Level_ID
 WHERE tl.Template_ID = @Action_ID ORDER BY l.Level_ID;
