-- Imports the regular discounts of chains that the client bulk-copied into staging table @tableName (as dbo.spgetGlobalTable gave it).
-- Every row is checked and gets an ErrorMessage naming each fault; a good row replaces the PercentD and end date of the active
-- row with the same key and start date, else it is added as a new active row.
SELECT raiserror('Таблица загрузки ' || IFNULL(@tableName, 'NULL') || ' не для типа RegularDiscountsNet')
 WHERE IFNULL(@tableName, '') <> 'PTRW_Import_RegularDiscountsNet';
UPDATE PTRW_Import_RegularDiscountsNet AS s
   SET _cust = (SELECT c.Cust_Id FROM PTRW_Customers c WHERE CAST(c.Cust_Id AS TEXT) = trim(s.Cust_Id)),
       _country = (SELECT c.Country_id FROM PTRW_Customers c WHERE CAST(c.Cust_Id AS TEXT) = trim(s.Cust_Id)),
       _net = (SELECT n.Network_id FROM PTRW_Networks n WHERE n.GrdCode = trim(s.GrdCode)),
       _val = CASE WHEN replace(trim(s.PercentD), ',', '.') GLOB '[0-9]*' AND replace(trim(s.PercentD), ',', '.') NOT GLOB '*[^0-9.]*' AND replace(trim(s.PercentD), ',', '.') NOT GLOB '*.*.*'
                 THEN CAST(replace(trim(s.PercentD), ',', '.') AS REAL) END,
       _sd = CASE WHEN trim(s.StartDate) GLOB '[0-9][0-9].[0-9][0-9].[0-9][0-9][0-9][0-9]'
                 THEN substr(trim(s.StartDate), 7, 4) || '-' || substr(trim(s.StartDate), 4, 2) || '-' || substr(trim(s.StartDate), 1, 2)
                 WHEN trim(s.StartDate) GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' THEN trim(s.StartDate) END,
       _ed = CASE WHEN trim(s.EndDate) GLOB '[0-9][0-9].[0-9][0-9].[0-9][0-9][0-9][0-9]'
                 THEN substr(trim(s.EndDate), 7, 4) || '-' || substr(trim(s.EndDate), 4, 2) || '-' || substr(trim(s.EndDate), 1, 2)
                 WHEN trim(s.EndDate) GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' THEN trim(s.EndDate) END;
UPDATE PTRW_Import_RegularDiscountsNet AS s SET _sd = CASE WHEN date(s._sd, '+0 days') = s._sd THEN s._sd END, _ed = CASE WHEN date(s._ed, '+0 days') = s._ed THEN s._ed END;
UPDATE PTRW_Import_RegularDiscountsNet AS s SET ErrorMessage = NULLIF(rtrim(
          CASE WHEN s._cust IS NULL THEN 'Не найдена ТС "' || IFNULL(s.Cust_Id, '') || '"; ' ELSE '' END
       || CASE WHEN s._net IS NULL THEN 'Не найдена сеть "' || IFNULL(s.GrdCode, '') || '"; ' ELSE '' END
       || CASE WHEN s._val IS NULL THEN 'Неверная скидка "' || IFNULL(s.PercentD, '') || '"; '
            WHEN s._val > 100 THEN 'Скидка не может быть больше 100%; ' ELSE '' END
       || CASE WHEN s._sd IS NULL THEN 'Неверная дата начала "' || IFNULL(s.StartDate, '') || '"; ' ELSE '' END
       || CASE WHEN s._ed IS NULL THEN 'Неверная дата окончания "' || IFNULL(s.EndDate, '') || '"; '
            WHEN s._sd > s._ed THEN 'Дата начала больше даты окончания; ' ELSE '' END, '; '), '');
UPDATE RegularDiscountsNet SET PercentD = round(s._val, 2), EndDate = s._ed, login = suser_sname(), dlm = getdate()
  FROM PTRW_Import_RegularDiscountsNet s
 WHERE s.ErrorMessage IS NULL AND RegularDiscountsNet.Status = 1 AND RegularDiscountsNet.StartDate = s._sd
   AND RegularDiscountsNet.Cust_Id = s._cust
   AND RegularDiscountsNet.Network_id = s._net;
INSERT INTO RegularDiscountsNet (Cust_Id, Network_id, PercentD, StartDate, EndDate, Status, login, dlm, Country_id)
SELECT s._cust, s._net, round(s._val, 2), s._sd, s._ed, 1, suser_sname(), getdate(), s._country
  FROM PTRW_Import_RegularDiscountsNet s
 WHERE s.ErrorMessage IS NULL
   AND NOT EXISTS (SELECT 1 FROM RegularDiscountsNet t WHERE t.Status = 1 AND t.StartDate = s._sd
   AND t.Cust_Id = s._cust
   AND t.Network_id = s._net);
