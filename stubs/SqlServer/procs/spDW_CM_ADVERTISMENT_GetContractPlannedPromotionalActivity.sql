-- The contract's planned promotional activities by month of its term (MONTH_NUM 1 = month of the planned sign date).
SELECT p.ACTIVITY_ID, a.NAME AS ACTIVITY_NAME, p.MONTH_NUM, date(c.PLANNED_SIGN_DATE, 'start of month', '+' || (p.MONTH_NUM - 1) || ' months') AS "PERIOD_START:datetime",
       p.EVENTS AS "EVENTS:int"
FROM CM_ContractPlannedPromo p JOIN CM_AdvertActivity a ON a.ID = p.ACTIVITY_ID JOIN CM_Contract c ON c.ID = p.CONTRACT_ID
WHERE p.CONTRACT_ID = @CONTRACT_ID ORDER BY p.MONTH_NUM, a.NAME;
