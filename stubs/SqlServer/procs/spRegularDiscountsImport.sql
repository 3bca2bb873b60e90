-- Imports the regular discounts of outlets that the client bulk-copied into staging table @tableName (as dbo.spgetGlobalTable gave it).
-- Every row is checked and gets an ErrorMessage naming each fault; a good row replaces the PercentD and end date of the active
-- row with the same key and start date, else it is added as a new active row.
SELECT raiserror('Таблица загрузки ' || IFNULL(@tableName, 'NULL') || ' не для типа RegularDiscounts')
 WHERE IFNULL(@tableName, '') <> 'PTRW_Import_RegularDiscounts';
UPDATE PTRW_Import_RegularDiscounts AS s
   SET _cust = (SELECT c.Cust_Id FROM PTRW_Customers c WHERE CAST(c.Cust_Id AS TEXT) = trim(s.Cust_Id)),
       _country = (SELECT c.Country_id FROM PTRW_Customers c WHERE CAST(c.Cust_Id AS TEXT) = trim(s.Cust_Id)),
       _ol = (SELECT o.Ol_ID FROM PTRW_Outlets o WHERE CAST(o.Ol_ID AS TEXT) = trim(s.Ol_ID)),
       _val = CASE WHEN replace(trim(s.PercentD), ',', '.') GLOB '[0-9]*' AND replace(trim(s.PercentD), ',', '.') NOT GLOB '*[^0-9.]*' AND replace(trim(s.PercentD), ',', '.') NOT GLOB '*.*.*'
                 THEN CAST(replace(trim(s.PercentD), ',', '.') AS REAL) END,
       _sd = CASE WHEN trim(s.StartDate) GLOB '[0-9][0-9].[0-9][0-9].[0-9][0-9][0-9][0-9]'
                 THEN substr(trim(s.StartDate), 7, 4) || '-' || substr(trim(s.StartDate), 4, 2) || '-' || substr(trim(s.StartDate), 1, 2)
                 WHEN trim(s.StartDate) GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' THEN trim(s.StartDate) END,
       _ed = CASE WHEN trim(s.EndDate) GLOB '[0-9][0-9].[0-9][0-9].[0-9][0-9][0-9][0-9]'
                 THEN substr(trim(s.EndDate), 7, 4) || '-' || substr(trim(s.EndDate), 4, 2) || '-' || substr(trim(s.EndDate), 1, 2)
                 WHEN trim(s.EndDate) GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' THEN trim(s.EndDate) END;
UPDATE PTRW_Import_RegularDiscounts AS s SET _sd = CASE WHEN date(s._sd, '+0 days') = s._sd THEN s._sd END, _ed = CASE WHEN date(s._ed, '+0 days') = s._ed THEN s._ed END;
UPDATE PTRW_Import_RegularDiscounts AS s SET ErrorMessage = NULLIF(rtrim(
          CASE WHEN s._cust IS NULL THEN 'Не найдена ТС "' || IFNULL(s.Cust_Id, '') || '"; ' ELSE '' END
       || CASE WHEN s._ol IS NULL THEN 'Не найдена точка "' || IFNULL(s.Ol_ID, '') || '"; '
            WHEN s._cust IS NOT NULL AND (SELECT o.Cust_Id FROM PTRW_Outlets o WHERE o.Ol_ID = s._ol) <> s._cust
            THEN 'Точка "' || s.Ol_ID || '" не относится к ТС; ' ELSE '' END
       || CASE WHEN s._val IS NULL THEN 'Неверная скидка "' || IFNULL(s.PercentD, '') || '"; '
            WHEN s._val > 100 THEN 'Скидка не может быть больше 100%; ' ELSE '' END
       || CASE WHEN s._sd IS NULL THEN 'Неверная дата начала "' || IFNULL(s.StartDate, '') || '"; ' ELSE '' END
       || CASE WHEN s._ed IS NULL THEN 'Неверная дата окончания "' || IFNULL(s.EndDate, '') || '"; '
            WHEN s._sd > s._ed THEN 'Дата начала больше даты окончания; ' ELSE '' END, '; '), '');
UPDATE RegularDiscounts SET PercentD = round(s._val, 2), EndDate = s._ed, login = suser_sname(), dlm = getdate()
  FROM PTRW_Import_RegularDiscounts s
 WHERE s.ErrorMessage IS NULL AND RegularDiscounts.Status = 1 AND RegularDiscounts.StartDate = s._sd
   AND RegularDiscounts.Cust_Id = s._cust
   AND RegularDiscounts.Ol_ID = s._ol;
INSERT INTO RegularDiscounts (Cust_Id, Ol_ID, PercentD, StartDate, EndDate, Status, login, dlm, Country_id)
SELECT s._cust, s._ol, round(s._val, 2), s._sd, s._ed, 1, suser_sname(), getdate(), s._country
  FROM PTRW_Import_RegularDiscounts s
 WHERE s.ErrorMessage IS NULL
   AND NOT EXISTS (SELECT 1 FROM RegularDiscounts t WHERE t.Status = 1 AND t.StartDate = s._sd
   AND t.Cust_Id = s._cust
   AND t.Ol_ID = s._ol);
