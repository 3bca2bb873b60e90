-- Limit periods of the actions that overlap @StardDate..@EndDate, with the discount given on invoices in each period.
SELECT p.LimitPeriod_ID AS "LimitPeriod_ID:int", p.Action_ID AS "Action_ID:int", a.ActionName,
       p.DateFrom AS "DateFrom:datetime", p.DateTo AS "DateTo:datetime", p.LimitAmount AS "LimitAmount:decimal(12,2)",
       (SELECT IFNULL(SUM(l.Discount), 0) FROM OI_Invoice i JOIN OI_InvoiceLine l ON l.InvoiceNo = i.InvoiceNo
         WHERE i.Action_ID = p.Action_ID AND i.InvoiceDate BETWEEN p.DateFrom AND p.DateTo) AS "Spent:decimal(12,2)"
  FROM OI_LimitPeriod p JOIN OI_Action a ON a.Action_ID = p.Action_ID
 WHERE p.DateFrom <= date(@EndDate) AND p.DateTo >= date(@StardDate)
 ORDER BY a.ActionName, p.DateFrom;
