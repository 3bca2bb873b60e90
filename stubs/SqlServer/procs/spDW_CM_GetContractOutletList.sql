-- The contract's promotional outlets, or its control group when @ShowControlOutlets is 1.
SELECT o.OL_ID, o.OL_NAME, o.OL_ADDRESS, ch.ChannelName AS CHANNEL, o.DAL_MONTH, co.COMMENT
FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID LEFT JOIN DW_Channel ch ON ch.Channel_id = o.CHANNEL_ID
WHERE co.CONTRACT_ID = @CONTRACT_ID AND co.IS_CONTROL = IFNULL(@ShowControlOutlets, 0)
ORDER BY o.OL_NAME;
