-- AGNTProject: AP.EditPeriodStatus(@period_id, @Status), opens ('1') or closes ('2') a period.
SELECT raiserror('Неизвестный статус периода: ' || IFNULL(@Status, 'NULL')) WHERE IFNULL(@Status, '') NOT IN ('1', '2');
SELECT raiserror('Период не найден') WHERE NOT EXISTS (SELECT 1 FROM AP.Period WHERE Period_id = @period_id);
UPDATE AP.Period SET Status = CAST(@Status AS int) WHERE Period_id = @period_id;
