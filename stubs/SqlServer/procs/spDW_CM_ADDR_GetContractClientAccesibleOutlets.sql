-- The client's outlets of the trade channel (any channel when not given) that are in neither comma-separated list.
SELECT o.OL_ID, o.OL_NAME, o.OL_ADDRESS, ch.ChannelName AS CHANNEL, o.DAL_MONTH
FROM CM_Outlet o LEFT JOIN DW_Channel ch ON ch.Channel_id = o.CHANNEL_ID
WHERE o.CLIENT_ID = @CLIENT_ID AND (IFNULL(@TRADE_CHANNEL, 0) = 0 OR o.CHANNEL_ID = @TRADE_CHANNEL)
  AND ',' || IFNULL(@PROMOTIONAL_OUTLETS, '') || ',' NOT LIKE '%,' || o.OL_ID || ',%'
  AND ',' || IFNULL(@CONTROL_OUTLETS, '') || ',' NOT LIKE '%,' || o.OL_ID || ',%'
ORDER BY o.OL_NAME;
