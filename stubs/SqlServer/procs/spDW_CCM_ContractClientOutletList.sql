-- The client's outlets with their channel, settlement, type and distributor.
SELECT o.OL_ID, o.OL_NAME, o.OL_ADDRESS, ch.ChannelName AS CHANNEL, s.NAME AS CITY, i.OUTLET_TYPE, d.DistrName AS DISTRIBUTOR
FROM CM_Outlet o LEFT JOIN DW_Channel ch ON ch.Channel_id = o.CHANNEL_ID LEFT JOIN CCM_OutletInfo i ON i.OL_ID = o.OL_ID
LEFT JOIN CCM_Settlement s ON s.ID = i.CITY_ID LEFT JOIN DW_Distributor d ON d.Distr_id = i.DISTR_ID
WHERE o.CLIENT_ID = @CLIENT_ID ORDER BY o.OL_ID;
