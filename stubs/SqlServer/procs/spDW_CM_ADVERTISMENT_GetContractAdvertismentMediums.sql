-- Every advert medium with the quantity the contract holds (0 when none).
SELECT m.ID AS MEDIUM_ID, m.NAME AS MEDIUM_NAME, IFNULL(cm.QTY, 0) AS "QTY:int"
FROM CM_AdvertMedium m LEFT JOIN CM_ContractAdvertMedium cm ON cm.MEDIUM_ID = m.ID AND cm.CONTRACT_ID = @CONTRACT_ID
ORDER BY m.ID;
