-- Replaces the market programmes chosen for an M3 for the month of @Date with @Items (ids separated by commas).
DELETE FROM MM_SettingsMP WHERE Date = date(@Date, 'start of month') AND Country_ID = @Country_ID AND M3_ID = @M3_ID;
INSERT INTO MM_SettingsMP SELECT date(@Date, 'start of month'), @Country_ID, @M3_ID, Action_ID FROM MM_Action
WHERE Country_ID = @Country_ID AND ',' || replace(IFNULL(@Items, ''), ' ', '') || ',' LIKE '%,' || Action_ID || ',%';
