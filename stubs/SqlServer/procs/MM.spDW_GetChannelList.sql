-- Sales channels (MM.spDW_GetChannelList): ID and Name.
SELECT Channel_id AS ID, ChannelName AS Name FROM DW_Channel ORDER BY Channel_id;
