-- The contract's advert activities by date.
SELECT a.ACTIVITY_ID, aa.NAME AS ACTIVITY_NAME, a.EVENT_DATE, a.COST
FROM CM_ContractAdvertActivity a JOIN CM_AdvertActivity aa ON aa.ID = a.ACTIVITY_ID
WHERE a.CONTRACT_ID = @CONTRACT_ID ORDER BY a.EVENT_DATE;
