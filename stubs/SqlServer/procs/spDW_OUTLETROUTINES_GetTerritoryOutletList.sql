-- Active outlets on the comma-separated route ids @sRoutes, of the channel when one is given.
SELECT o.OL_id, o.OL_Name, o.OL_Address, c.Name AS City, o.City_id, o.ChanelType_id, o.Route_id, o.OL_IsActive
FROM OR_Outlet o JOIN OR_Territory c ON c.Territory_id = o.City_id
WHERE instr(',' || replace(@sRoutes, ' ', '') || ',', ',' || o.Route_id || ',') > 0 AND o.OL_IsActive = 1
  AND (@STAFFCHANNEL_ID IS NULL OR o.ChanelType_id = @STAFFCHANNEL_ID)
ORDER BY o.OL_id;
