SELECT ChannelType_ID AS Id, ChannelTypeName AS Name FROM MM_CapsChannelType ORDER BY ChannelType_ID;
