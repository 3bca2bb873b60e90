-- Contract data of the outlets in the comma-separated list (same columns as spDW_CM_GetContractOutletList); no rows for an empty list.
SELECT o.OL_ID, o.OL_NAME, o.OL_ADDRESS, ch.ChannelName AS CHANNEL, o.DAL_MONTH, NULL AS "COMMENT:nvarchar"
FROM CM_Outlet o LEFT JOIN DW_Channel ch ON ch.Channel_id = o.CHANNEL_ID
WHERE ',' || IFNULL(@OUTLET_LIST, '') || ',' LIKE '%,' || o.OL_ID || ',%'
ORDER BY o.OL_NAME;
