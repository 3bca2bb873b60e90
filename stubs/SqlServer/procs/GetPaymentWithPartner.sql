-- AGNTProject: AP.GetPaymentWithPartner(@pAllHist, @period_id, @RegionIdLst), active partner payments of the listed regions that run in the period (all of them with @pAllHist = 1).
SELECT pwp.paymentPartner_id, pwp.distr_id, pwp.Region_id, pwp.agentPayment_id, pwp.Comment, pwp.date_from, pwp.date_to, pwp.amount
FROM AP.PaymentWithPartner AS pwp JOIN AP.Period AS p ON p.Period_id = @period_id
WHERE pwp.Status = 2
  AND (@RegionIdLst IS NULL OR ',' || REPLACE(@RegionIdLst, ' ', '') || ',' LIKE '%,' || pwp.Region_id || ',%')
  AND (@pAllHist = 1 OR (pwp.date_from <= p.DateTo AND (pwp.date_to IS NULL OR pwp.date_to >= p.DateFrom)))
ORDER BY pwp.date_from, pwp.paymentPartner_id;
