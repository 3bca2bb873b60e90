-- The contract's investment indicators, one row each (INDICATOR_ID as in IndicatorType; IS_EDITABLE 1 = its plan is entered,
-- 0 = computed), with plan and fact in each month of the term (PERIOD_PLANn, PERIOD_FACTn; n = 1 is the month of the planned
-- sign date) and their totals: 2 target volume, dal: the plan saved by spDW_CM_SetContractInvestments, else the promotional
-- outlets' monthly sales (DAL_MONTH); fact: those outlets' sales in the month; 3 the same from the start of the term;
-- 4 investments from the start of the term: planned costs and payments made. No rows for no contract.
DROP TABLE IF EXISTS #inv;
CREATE TABLE #inv AS
WITH RECURSIVE m(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM m WHERE n < 60),
t AS (SELECT m.n, IFNULL((SELECT PLAN_VALUE FROM CM_ContractIndicatorPlan WHERE CONTRACT_ID = c.ID AND INDICATOR_ID = 2 AND MONTH_NUM = m.n),
          (SELECT IFNULL(SUM(o.DAL_MONTH), 0) FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID
           WHERE co.CONTRACT_ID = c.ID AND co.IS_CONTROL = 0)) AS vplan,
        (SELECT IFNULL(SUM(s.DAL), 0) FROM CCM_OutletSales s JOIN CM_ContractOutlet co ON co.OL_ID = s.OL_ID AND co.CONTRACT_ID = c.ID AND co.IS_CONTROL = 0
         WHERE s.MONTH = date(c.PLANNED_SIGN_DATE, 'start of month', '+' || (m.n - 1) || ' months')) AS vfact,
        (SELECT IFNULL(SUM(PLAN_SUM), 0) FROM CM_ContractBudgetPlan WHERE CONTRACT_ID = c.ID AND MONTH_NUM = m.n) AS iplan,
        (SELECT IFNULL(SUM(PAID_SUM), 0) FROM CCM_ContractPayment WHERE CONTRACT_ID = c.ID AND MONTH_NUM = m.n) AS ifact
      FROM CM_Contract c JOIN m ON m.n <= c.CONTRACT_LENGTH WHERE c.ID = @CONTRACT_ID)
SELECT 2 AS id, 1 AS editable, 'Целевой объем, дал' AS name, n, vplan AS pl, vfact AS fa FROM t
UNION ALL SELECT 3, 0, 'Целевой объем с начала договора, дал', n, (SELECT SUM(vplan) FROM t p WHERE p.n <= t.n), (SELECT SUM(vfact) FROM t p WHERE p.n <= t.n) FROM t
UNION ALL SELECT 4, 0, 'Инвестиции с начала договора', n, (SELECT SUM(iplan) FROM t p WHERE p.n <= t.n), (SELECT SUM(ifact) FROM t p WHERE p.n <= t.n) FROM t;
-- One plan and one fact column per month; the totals of the cumulative rows are their last month.
SELECT 'SELECT id AS "INDICATOR_ID:int", editable AS "IS_EDITABLE:int", name AS "INDICATOR_NAME:nvarchar(100)",
  CASE WHEN id = 2 THEN SUM(pl) ELSE MAX(pl) END AS "PLAN_SUMMARY:decimal(14,3)", CASE WHEN id = 2 THEN SUM(fa) ELSE MAX(fa) END AS "FACT_SUMMARY:decimal(14,3)"'
  || IFNULL(group_concat(', MAX(CASE n WHEN ' || n || ' THEN pl END) AS "PERIOD_PLAN' || n || ':decimal(14,3)", MAX(CASE n WHEN ' || n
     || ' THEN fa END) AS "PERIOD_FACT' || n || ':decimal(14,3)"', ''), '') || ' FROM #inv GROUP BY id, editable, name ORDER BY id' AS "@@exec"
FROM (SELECT DISTINCT n FROM #inv ORDER BY n);
DROP TABLE #inv;
