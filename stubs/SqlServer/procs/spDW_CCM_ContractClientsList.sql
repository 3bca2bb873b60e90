-- Contract clients with their channel, settlement, outlets, contracts in force (not rejected or closed) and the date the last of them ends.
SELECT c.ID, c.LEGAL_NAME, d.EDRPOU, c.CHANNEL_ID, ch.ChannelName AS CHANNEL, s.NAME AS CITY,
       (SELECT COUNT(*) FROM CM_Outlet o WHERE o.CLIENT_ID = c.ID) AS "OUTLETS_COUNT:int",
       (SELECT COUNT(*) FROM CM_Contract k WHERE k.CLIENT_ID = c.ID AND k.STATUS_ID IN (1, 2, 3, 5)) AS "CONTRACTS_COUNT:int",
       (SELECT MAX(date(k.PLANNED_SIGN_DATE, '+' || k.CONTRACT_LENGTH || ' months', '-1 day')) FROM CM_Contract k
        WHERE k.CLIENT_ID = c.ID AND k.STATUS_ID IN (1, 2, 3, 5)) AS "CONTRACT_VALID_TILL:datetime",
       d.CREATED
FROM CM_Client c LEFT JOIN CCM_ClientDetails d ON d.CLIENT_ID = c.ID LEFT JOIN DW_Channel ch ON ch.Channel_id = c.CHANNEL_ID
LEFT JOIN CCM_Settlement s ON s.ID = d.CITY_ID
ORDER BY c.LEGAL_NAME;
