-- Imports the PTW prices that the client bulk-copied into staging table @tableName (as dbo.spgetGlobalTable gave it).
-- Every row is checked and gets an ErrorMessage naming each fault; a good row replaces the Price and end date of the active
-- row with the same key and start date, else it is added as a new active row.
SELECT raiserror('Таблица загрузки ' || IFNULL(@tableName, 'NULL') || ' не для типа PTWPrices')
 WHERE IFNULL(@tableName, '') <> 'PTRW_Import_PTWPrices';
UPDATE PTRW_Import_PTWPrices AS s
   SET _cust = (SELECT c.Cust_Id FROM PTRW_Customers c WHERE CAST(c.Cust_Id AS TEXT) = trim(s.Cust_Id)),
       _country = (SELECT c.Country_id FROM PTRW_Customers c WHERE CAST(c.Cust_Id AS TEXT) = trim(s.Cust_Id)),
       _prod = (SELECT p.Product_id FROM PTRW_Products p JOIN PTRW_ProductGroups g ON g.Group_id = p.Group_id
                 WHERE p.ProductCode = trim(s.ProductCode) AND (IFNULL(trim(s.HLCode), '') = '' OR g.HLCode = trim(s.HLCode))),
       _val = CASE WHEN replace(trim(s.Price), ',', '.') GLOB '[0-9]*' AND replace(trim(s.Price), ',', '.') NOT GLOB '*[^0-9.]*' AND replace(trim(s.Price), ',', '.') NOT GLOB '*.*.*'
                 THEN CAST(replace(trim(s.Price), ',', '.') AS REAL) END,
       _sd = CASE WHEN trim(s.StartDate) GLOB '[0-9][0-9].[0-9][0-9].[0-9][0-9][0-9][0-9]'
                 THEN substr(trim(s.StartDate), 7, 4) || '-' || substr(trim(s.StartDate), 4, 2) || '-' || substr(trim(s.StartDate), 1, 2)
                 WHEN trim(s.StartDate) GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' THEN trim(s.StartDate) END,
       _ed = CASE WHEN trim(s.EndDate) GLOB '[0-9][0-9].[0-9][0-9].[0-9][0-9][0-9][0-9]'
                 THEN substr(trim(s.EndDate), 7, 4) || '-' || substr(trim(s.EndDate), 4, 2) || '-' || substr(trim(s.EndDate), 1, 2)
                 WHEN trim(s.EndDate) GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9]' THEN trim(s.EndDate) END;
UPDATE PTRW_Import_PTWPrices AS s SET _sd = CASE WHEN date(s._sd, '+0 days') = s._sd THEN s._sd END, _ed = CASE WHEN date(s._ed, '+0 days') = s._ed THEN s._ed END;
UPDATE PTRW_Import_PTWPrices AS s SET ErrorMessage = NULLIF(rtrim(
          CASE WHEN s._cust IS NULL THEN 'Не найдена ТС "' || IFNULL(s.Cust_Id, '') || '"; ' ELSE '' END
       || CASE WHEN s._prod IS NULL THEN 'Не найден продукт "' || IFNULL(s.ProductCode, '') || '" в группе "' || IFNULL(s.HLCode, '') || '"; '
            WHEN s._country IS NOT NULL AND (SELECT p.Country_id FROM PTRW_Products p WHERE p.Product_id = s._prod) <> s._country
            THEN 'Продукт "' || s.ProductCode || '" не продается в стране ТС; ' ELSE '' END
       || CASE WHEN s._val IS NULL THEN 'Неверная цена "' || IFNULL(s.Price, '') || '"; '
            WHEN s._val <= 0 THEN 'Цена должна быть больше нуля; ' ELSE '' END
       || CASE WHEN s._sd IS NULL THEN 'Неверная дата начала "' || IFNULL(s.StartDate, '') || '"; ' ELSE '' END
       || CASE WHEN s._ed IS NULL THEN 'Неверная дата окончания "' || IFNULL(s.EndDate, '') || '"; '
            WHEN s._sd > s._ed THEN 'Дата начала больше даты окончания; ' ELSE '' END, '; '), '');
UPDATE PTWPrices SET Price = round(s._val, 2), EndDate = s._ed, login = suser_sname(), dlm = getdate()
  FROM PTRW_Import_PTWPrices s
 WHERE s.ErrorMessage IS NULL AND PTWPrices.Status = 1 AND PTWPrices.StartDate = s._sd
   AND PTWPrices.Cust_Id = s._cust
   AND PTWPrices.Product_id = s._prod;
INSERT INTO PTWPrices (Cust_Id, Product_id, Price, StartDate, EndDate, Status, login, dlm, Country_id)
SELECT s._cust, s._prod, round(s._val, 2), s._sd, s._ed, 1, suser_sname(), getdate(), s._country
  FROM PTRW_Import_PTWPrices s
 WHERE s.ErrorMessage IS NULL
   AND NOT EXISTS (SELECT 1 FROM PTWPrices t WHERE t.Status = 1 AND t.StartDate = s._sd
   AND t.Cust_Id = s._cust
   AND t.Product_id = s._prod);
