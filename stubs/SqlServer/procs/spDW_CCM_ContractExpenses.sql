-- Planned and paid sums of the contract by month of its term.
SELECT p.MONTH_NUM, date(k.PLANNED_SIGN_DATE, '+' || (p.MONTH_NUM - 1) || ' months') AS "MONTH:datetime", p.PLAN_SUM,
       (SELECT IFNULL(SUM(y.PAID_SUM), 0) FROM CCM_ContractPayment y WHERE y.CONTRACT_ID = k.ID AND y.MONTH_NUM = p.MONTH_NUM) AS "PAID_SUM:decimal(12,2)"
FROM CM_ContractBudgetPlan p JOIN CM_Contract k ON k.ID = p.CONTRACT_ID
WHERE p.CONTRACT_ID = @ContractId ORDER BY p.MONTH_NUM;
