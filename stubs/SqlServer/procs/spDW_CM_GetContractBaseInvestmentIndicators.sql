-- The contract's base indicators: total investments (planned costs), target volume (outlet sales over the term) and investment per dal.
WITH t AS (SELECT (SELECT IFNULL(SUM(PLAN_SUM), 0) FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = c.ID) AS inv,
                  (SELECT IFNULL(SUM(o.DAL_MONTH), 0) FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID
                   WHERE co.CONTRACT_ID = c.ID AND co.IS_CONTROL = 0) * c.CONTRACT_LENGTH AS vol
           FROM CM_Contract c WHERE c.ID = @CONTRACT_ID)
SELECT 1 AS INDICATOR_ID, 'Инвестиции всего' AS INDICATOR, round(inv, 2) AS "VALUE:decimal(14,2)" FROM t
UNION ALL SELECT 2, 'Целевой объем, дал', round(vol, 2) FROM t
UNION ALL SELECT 3, 'Инвестиции на дал', CASE WHEN vol > 0 THEN round(inv / vol, 2) ELSE 0 END FROM t;
