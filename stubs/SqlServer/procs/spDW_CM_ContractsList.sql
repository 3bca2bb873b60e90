-- Contracts with their client, channel and status, newest first.
SELECT c.ID, c.CONTRACT_NUM, c.CLIENT_ID, cl.NAME AS CLIENT_NAME, c.CHANNEL_ID, ch.ChannelName AS CHANNEL, c.STATUS_ID, s.NAME AS STATUS,
       c.PLANNED_SIGN_DATE, c.CONTRACT_LENGTH, c.CONTRACT_SUM, c.RESPONSIBLE, c.CREATED
FROM CM_Contract c JOIN CM_Client cl ON cl.ID = c.CLIENT_ID LEFT JOIN DW_Channel ch ON ch.Channel_id = c.CHANNEL_ID
LEFT JOIN CM_ContractStatus s ON s.ID = c.STATUS_ID
ORDER BY c.CREATED DESC;
