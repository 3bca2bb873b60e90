-- Planned investments of the contract by quarter of its term, with the quarter's first month.
SELECT (p.MONTH_NUM - 1) / 3 + 1 AS "QUARTER:int", MIN(date(c.PLANNED_SIGN_DATE, '+' || (p.MONTH_NUM - 1) || ' months')) AS "PERIOD_START:datetime",
       SUM(p.PLAN_SUM) AS "PLAN_SUM:decimal(14,2)"
FROM CM_ContractBudgetPlan p JOIN CM_Contract c ON c.ID = p.CONTRACT_ID
WHERE p.CONTRACT_ID = @CONTRACT_ID AND p.MONTH_NUM <= c.CONTRACT_LENGTH
GROUP BY (p.MONTH_NUM - 1) / 3 ORDER BY 1;
