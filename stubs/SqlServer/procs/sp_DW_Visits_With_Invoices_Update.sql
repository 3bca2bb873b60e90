-- Recalculates the visits with invoices that the average SKU report reads (all of them when @isFullUpdate = 1, else only the
-- invoice lines not taken yet) and records the time as the day's data time.
DELETE FROM AS_VisitsWithInvoices WHERE @isFullUpdate = 1;
INSERT INTO AS_VisitsWithInvoices
SELECT v.VisitID, v.Staff_id, v.VisitDate, l.ProductID, l.Qty FROM AS_Visit v JOIN AS_InvoiceLine l ON l.VisitID = v.VisitID
 WHERE NOT EXISTS (SELECT 1 FROM AS_VisitsWithInvoices w WHERE w.VisitID = v.VisitID AND w.ProductID = l.ProductID);
DELETE FROM SV_UpdateTime WHERE date(Date) = date('now', 'localtime');
INSERT INTO SV_UpdateTime VALUES (date('now', 'localtime'), datetime('now', 'localtime'));
