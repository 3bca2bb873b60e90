-- Efficiency of the contract so far: paid investments, sales of its promotional outlets in its term, investment per dal, MACO and its
-- return on the investments.
WITH t AS (
  SELECT (SELECT IFNULL(SUM(PAID_SUM), 0) FROM CCM_ContractPayment WHERE CONTRACT_ID = k.ID) AS inv,
         (SELECT IFNULL(SUM(s.DAL), 0) FROM CCM_OutletSales s JOIN CM_ContractOutlet co ON co.OL_ID = s.OL_ID AND co.CONTRACT_ID = k.ID AND co.IS_CONTROL = 0
          WHERE s.MONTH >= k.PLANNED_SIGN_DATE AND s.MONTH < date(k.PLANNED_SIGN_DATE, '+' || k.CONTRACT_LENGTH || ' months')) AS dal,
         (SELECT IFNULL(SUM(s.DAL * o.MACO_PER_DAL), 0) FROM CCM_OutletSales s JOIN CM_ContractOutlet co ON co.OL_ID = s.OL_ID AND co.CONTRACT_ID = k.ID AND co.IS_CONTROL = 0
          JOIN CM_Outlet o ON o.OL_ID = s.OL_ID
          WHERE s.MONTH >= k.PLANNED_SIGN_DATE AND s.MONTH < date(k.PLANNED_SIGN_DATE, '+' || k.CONTRACT_LENGTH || ' months')) AS maco
  FROM CM_Contract k WHERE k.ID = @ContractId)
SELECT round(inv, 2) AS "INVESTMENTS:decimal(14,2)", round(dal, 2) AS "FACT_DAL:decimal(14,2)",
       CASE WHEN dal > 0 THEN round(inv / dal, 2) ELSE 0 END AS "INVESTMENT_PER_DAL:decimal(14,2)", round(maco, 2) AS "MACO:decimal(14,2)",
       CASE WHEN inv > 0 THEN round((maco - inv) * 100.0 / inv, 1) ELSE NULL END AS "ROI:decimal(10,1)"
FROM t;
