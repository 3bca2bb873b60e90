-- The contract's planned changes of its advert mediums, by date.
SELECT ch.MEDIUM_ID, m.NAME AS MEDIUM_NAME, ch.PLANNED_DATE AS "PLANNED_DATE:datetime", ch.DESCRIPTION
FROM CM_ContractAdvertChange ch JOIN CM_AdvertMedium m ON m.ID = ch.MEDIUM_ID
WHERE ch.CONTRACT_ID = @CONTRACT_ID ORDER BY ch.PLANNED_DATE, m.NAME;
