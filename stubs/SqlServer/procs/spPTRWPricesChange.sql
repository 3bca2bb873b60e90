-- Rows of price type @id_file (1 PTR, 2 PTW, 3 regular, 4 regular chain, 5 promo, 6 promo chain discounts) listed in the
-- session's #PTRWPrices. @mode 2 only returns them; @mode 1 first saves value, dates and status (NULL keeps it) of every
-- listed row that passes the checks, and returns the rows with the ErrorMessage of those it did not save.
-- Dates reach #PTRWPrices as the client wrote them (MM/dd/yyyy HH:mm:ss): made yyyy-MM-dd first.
UPDATE #PTRWPrices SET startdate = substr(startdate, 7, 4) || '-' || substr(startdate, 1, 2) || '-' || substr(startdate, 4, 2)
 WHERE @mode = 1 AND startdate GLOB '[0-9][0-9]/[0-9][0-9]/[0-9][0-9][0-9][0-9]*';
UPDATE #PTRWPrices SET enddate = substr(enddate, 7, 4) || '-' || substr(enddate, 1, 2) || '-' || substr(enddate, 4, 2)
 WHERE @mode = 1 AND enddate GLOB '[0-9][0-9]/[0-9][0-9]/[0-9][0-9][0-9][0-9]*';
UPDATE #PTRWPrices AS e SET ErrorMessage = NULLIF(rtrim(
       CASE WHEN NOT EXISTS (SELECT 1 FROM PTRW_AllRows r WHERE r.Type_id = @id_file AND r.Id = e.id) THEN 'Строка не найдена; ' ELSE '' END
    || CASE WHEN e.value IS NULL OR e.value < 0 THEN 'Значение не может быть пустым или отрицательным; '
            WHEN @id_file >= 3 AND e.value > 100 THEN 'Скидка не может быть больше 100%; ' ELSE '' END
    || CASE WHEN e.startdate IS NULL OR e.enddate IS NULL THEN 'Не указан период; '
            WHEN e.startdate > e.enddate THEN 'Дата начала больше даты окончания; ' ELSE '' END
    || CASE WHEN e.status IS NOT NULL AND e.status NOT IN (1, 2) THEN 'Неверный статус; ' ELSE '' END, '; '), '')
 WHERE @mode = 1;
UPDATE PTRPrices SET Price = e.value, StartDate = e.startdate, EndDate = e.enddate, Status = IFNULL(e.status, PTRPrices.Status),
       login = suser_sname(), dlm = getdate()
  FROM #PTRWPrices e WHERE @mode = 1 AND @id_file = 1 AND e.id = PTRPrices.Id AND e.ErrorMessage IS NULL;
UPDATE PTWPrices SET Price = e.value, StartDate = e.startdate, EndDate = e.enddate, Status = IFNULL(e.status, PTWPrices.Status),
       login = suser_sname(), dlm = getdate()
  FROM #PTRWPrices e WHERE @mode = 1 AND @id_file = 2 AND e.id = PTWPrices.Id AND e.ErrorMessage IS NULL;
UPDATE RegularDiscounts SET PercentD = e.value, StartDate = e.startdate, EndDate = e.enddate, Status = IFNULL(e.status, RegularDiscounts.Status),
       login = suser_sname(), dlm = getdate()
  FROM #PTRWPrices e WHERE @mode = 1 AND @id_file = 3 AND e.id = RegularDiscounts.Id AND e.ErrorMessage IS NULL;
UPDATE RegularDiscountsNet SET PercentD = e.value, StartDate = e.startdate, EndDate = e.enddate, Status = IFNULL(e.status, RegularDiscountsNet.Status),
       login = suser_sname(), dlm = getdate()
  FROM #PTRWPrices e WHERE @mode = 1 AND @id_file = 4 AND e.id = RegularDiscountsNet.Id AND e.ErrorMessage IS NULL;
UPDATE PromoDiscounts SET PercentD = e.value, StartDate = e.startdate, EndDate = e.enddate, Status = IFNULL(e.status, PromoDiscounts.Status),
       login = suser_sname(), dlm = getdate()
  FROM #PTRWPrices e WHERE @mode = 1 AND @id_file = 5 AND e.id = PromoDiscounts.Id AND e.ErrorMessage IS NULL;
UPDATE PromoDiscountsNet SET PercentD = e.value, StartDate = e.startdate, EndDate = e.enddate, Status = IFNULL(e.status, PromoDiscountsNet.Status),
       login = suser_sname(), dlm = getdate()
  FROM #PTRWPrices e WHERE @mode = 1 AND @id_file = 6 AND e.id = PromoDiscountsNet.Id AND e.ErrorMessage IS NULL;
SELECT r.*, e.id AS Id, e.ErrorMessage FROM #PTRWPrices e LEFT JOIN PTRW_AllRows r ON r.Id = e.id AND r.Type_id = @id_file
 WHERE @mode = 1 OR r.Id IS NOT NULL ORDER BY e.id;
