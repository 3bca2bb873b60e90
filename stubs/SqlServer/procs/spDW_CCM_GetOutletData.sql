-- The outlets of the comma-separated list, as the client's outlet list shows them, with the client that holds each (if any).
SELECT o.OL_ID, o.OL_NAME, o.OL_ADDRESS, ch.ChannelName AS CHANNEL, s.NAME AS CITY, i.OUTLET_TYPE, d.DistrName AS DISTRIBUTOR,
       o.CLIENT_ID, c.LEGAL_NAME AS CLIENT_NAME
FROM CM_Outlet o LEFT JOIN DW_Channel ch ON ch.Channel_id = o.CHANNEL_ID LEFT JOIN CCM_OutletInfo i ON i.OL_ID = o.OL_ID
LEFT JOIN CCM_Settlement s ON s.ID = i.CITY_ID LEFT JOIN DW_Distributor d ON d.Distr_id = i.DISTR_ID LEFT JOIN CM_Client c ON c.ID = o.CLIENT_ID
WHERE ',' || REPLACE(@OUTLET_LIST, ' ', '') || ',' LIKE '%,' || o.OL_ID || ',%' ORDER BY o.OL_ID;
