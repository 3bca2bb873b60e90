-- AGNTProject: AP.EDIT_PaymentWithPartner, applies the payments staged in the session's #tmpPaymentWithPartner: rows with an id
-- update that payment, rows without one are added. Dates come as yyyyMMdd. A payment that ends before it starts, or has no
-- positive amount, fails the whole call.
CREATE TEMP VIEW IF NOT EXISTS "#PaymentWithPartnerIn" AS
SELECT paymentPartner_id, distr_id, Region_id, agentPayment_id, Comment, amount, Status,
 CASE WHEN length(CAST(date_from AS TEXT)) = 8 THEN substr(CAST(date_from AS TEXT), 1, 4) || '-' || substr(CAST(date_from AS TEXT), 5, 2) || '-' || substr(CAST(date_from AS TEXT), 7, 2) ELSE date_from END AS date_from,
 CASE WHEN length(CAST(date_to AS TEXT)) = 8 THEN substr(CAST(date_to AS TEXT), 1, 4) || '-' || substr(CAST(date_to AS TEXT), 5, 2) || '-' || substr(CAST(date_to AS TEXT), 7, 2) ELSE date_to END AS date_to
FROM "#tmpPaymentWithPartner";

SELECT raiserror('Дата окончания выплаты раньше даты начала') WHERE EXISTS (SELECT 1 FROM "#PaymentWithPartnerIn" WHERE date_to IS NOT NULL AND date_to < date_from);
SELECT raiserror('Сумма выплаты должна быть больше нуля') WHERE EXISTS (SELECT 1 FROM "#PaymentWithPartnerIn" WHERE amount IS NULL OR amount <= 0);

UPDATE AP.PaymentWithPartner AS pwp SET distr_id = t.distr_id, Region_id = t.Region_id, agentPayment_id = t.agentPayment_id, Comment = t.Comment,
 date_from = t.date_from, date_to = t.date_to, amount = t.amount, Status = t.Status
FROM "#PaymentWithPartnerIn" AS t
WHERE t.paymentPartner_id = pwp.paymentPartner_id;

INSERT INTO AP.PaymentWithPartner (paymentPartner_id, distr_id, Region_id, agentPayment_id, Comment, date_from, date_to, amount, Status)
SELECT (SELECT IFNULL(MAX(paymentPartner_id), 0) FROM AP.PaymentWithPartner) + ROW_NUMBER() OVER (), t.distr_id, t.Region_id, t.agentPayment_id,
 t.Comment, t.date_from, t.date_to, t.amount, t.Status
FROM "#PaymentWithPartnerIn" AS t
WHERE t.paymentPartner_id IS NULL;

DROP VIEW "#PaymentWithPartnerIn";
