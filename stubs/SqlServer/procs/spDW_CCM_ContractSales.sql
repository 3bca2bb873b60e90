-- Sales of the contract's promotional outlets by month of its term, against the monthly share of its volume plan (dal).
WITH RECURSIVE m(n) AS (SELECT 1 UNION ALL SELECT n + 1 FROM m, CM_Contract k WHERE k.ID = @ContractId AND n < k.CONTRACT_LENGTH)
SELECT m.n AS "MONTH_NUM:int", date(k.PLANNED_SIGN_DATE, '+' || (m.n - 1) || ' months') AS "MONTH:datetime",
       round(IFNULL(k.VOLUME_PLAN, 0) * 1.0 / k.CONTRACT_LENGTH, 2) AS "PLAN_DAL:decimal(12,2)",
       (SELECT IFNULL(SUM(s.DAL), 0) FROM CCM_OutletSales s JOIN CM_ContractOutlet co ON co.OL_ID = s.OL_ID AND co.CONTRACT_ID = k.ID AND co.IS_CONTROL = 0
        WHERE s.MONTH = date(k.PLANNED_SIGN_DATE, '+' || (m.n - 1) || ' months')) AS "FACT_DAL:decimal(12,2)"
FROM m JOIN CM_Contract k ON k.ID = @ContractId ORDER BY m.n;
