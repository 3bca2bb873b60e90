-- Statuses of actions.
SELECT Status_ID, StatusName FROM IPTRA_Status ORDER BY Status_ID;
