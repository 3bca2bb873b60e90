-- Status changes of all the client's contracts, newest first.
SELECT k.ID AS CONTRACT_ID, k.CONTRACT_NUM, h.CHANGE_DATE, st.NAME AS STATUS, h.CHANGED_BY
FROM CCM_ContractHistory h JOIN CM_Contract k ON k.ID = h.CONTRACT_ID LEFT JOIN CM_ContractStatus st ON st.ID = h.STATUS_ID
WHERE k.CLIENT_ID = @ClientId ORDER BY h.CHANGE_DATE DESC;
