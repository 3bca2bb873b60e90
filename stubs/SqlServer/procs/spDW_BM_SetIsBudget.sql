-- Counts the initiatives of @ID_ON_LIST toward the budget and takes those of @ID_OFF_LIST out of it (comma-separated ids,
-- within @Year and @Activity_Type); an initiative already in work cannot be taken out.
SELECT raiserror('An initiative in work cannot be taken out of the budget') AS "@check"
WHERE EXISTS (SELECT 1 FROM BM_Initiative WHERE InWork = 1 AND Year = @Year AND Activity_Type = @Activity_Type
              AND ',' || IFNULL(@ID_OFF_LIST, '') || ',' LIKE '%,' || Initiative_id || ',%');
UPDATE BM_Initiative SET IsBudget = 1 WHERE Year = @Year AND Activity_Type = @Activity_Type
    AND ',' || IFNULL(@ID_ON_LIST, '') || ',' LIKE '%,' || Initiative_id || ',%';
UPDATE BM_Initiative SET IsBudget = 0 WHERE Year = @Year AND Activity_Type = @Activity_Type
    AND ',' || IFNULL(@ID_OFF_LIST, '') || ',' LIKE '%,' || Initiative_id || ',%';
