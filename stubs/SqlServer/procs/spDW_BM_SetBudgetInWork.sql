-- Sets the initiatives of @ID_LIST (comma-separated ids, within @Year and @Activity_Type) in work; only initiatives
-- counted in the budget can be.
SELECT raiserror('Only initiatives counted in the budget can be set in work') AS "@check"
WHERE EXISTS (SELECT 1 FROM BM_Initiative WHERE IsBudget = 0 AND Year = @Year AND Activity_Type = @Activity_Type
              AND ',' || @ID_LIST || ',' LIKE '%,' || Initiative_id || ',%');
UPDATE BM_Initiative SET InWork = 1 WHERE Year = @Year AND Activity_Type = @Activity_Type
    AND ',' || @ID_LIST || ',' LIKE '%,' || Initiative_id || ',%';
