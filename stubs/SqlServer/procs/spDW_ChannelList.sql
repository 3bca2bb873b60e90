-- Sales channels.
SELECT Channel_id AS ChanelType_id, ChannelName AS ChanelType FROM DW_Channel ORDER BY Channel_id;
