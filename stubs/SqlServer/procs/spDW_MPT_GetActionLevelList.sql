-- Levels a template is planned at.
SELECT Level_ID, Level_Name FROM MPT_ActionLevel ORDER BY Level_ID;
