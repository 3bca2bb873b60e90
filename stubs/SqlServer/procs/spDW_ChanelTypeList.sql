-- Channel types, led by the "all channels" row with a NULL id (callers give it their own id and caption).
SELECT ChanelType_id, ChanelType FROM ChanelType
UNION ALL SELECT NULL, 'All channels'
ORDER BY 1;
