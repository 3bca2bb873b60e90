-- Planned costs for each month of the contract's term (0 where none is planned); no rows for no contract.
WITH RECURSIVE m(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM m WHERE n < 60)
SELECT m.n AS MONTH_NUM, date(c.PLANNED_SIGN_DATE, '+' || (m.n - 1) || ' months') AS "MONTH:datetime", IFNULL(p.PLAN_SUM, 0) AS "PLAN_SUM:decimal(12,2)"
FROM CM_Contract c JOIN m ON m.n <= c.CONTRACT_LENGTH
LEFT JOIN CM_ContractBudgetPlan p ON p.CONTRACT_ID = c.ID AND p.MONTH_NUM = m.n
WHERE c.ID = @CONTRACT_ID ORDER BY m.n;
