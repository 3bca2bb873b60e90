-- The client's contracts in force (new, on approval, approved, active) with their status, sign date and last day.
SELECT k.ID, k.CONTRACT_NUM, k.ADVERTISMENT_DESCRIPTION AS CONTRACT_NAME, k.STATUS_ID, st.NAME AS STATUS,
       k.PLANNED_SIGN_DATE AS "SIGNED_DATE:datetime", date(k.PLANNED_SIGN_DATE, '+' || k.CONTRACT_LENGTH || ' months', '-1 day') AS "VALID_TILL:datetime",
       k.PAYMENT_SCHEMA_ID, k.PAYMENT_KIND_ID
FROM CM_Contract k LEFT JOIN CM_ContractStatus st ON st.ID = k.STATUS_ID
WHERE k.CLIENT_ID = @ClientId AND k.STATUS_ID IN (1, 2, 3, 5) ORDER BY k.PLANNED_SIGN_DATE;
