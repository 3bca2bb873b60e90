-- Rows of staging table @tableName that the import procedure rejected (ErrorMessage set), in the columns @columns lists:
-- the one row of "@@exec" is the statement that is run, as SQL Server's EXEC (@sql).
SELECT CASE WHEN @tableName IN ('PTRW_Import_PTRPrices', 'PTRW_Import_PTWPrices', 'PTRW_Import_RegularDiscounts',
                                'PTRW_Import_RegularDiscountsNet', 'PTRW_Import_PromoDiscounts', 'PTRW_Import_PromoDiscountsNet')
            THEN 'SELECT ' || @columns || ' FROM ' || @tableName || ' WHERE ErrorMessage IS NOT NULL ORDER BY rowid'
            ELSE raiserror('Неизвестная таблица загрузки: ' || IFNULL(@tableName, 'NULL')) END AS "@@exec";
