-- Outlets named in the comma-separated @OUTLET_LIST, of the staff channel when one is given.
SELECT o.OL_id, o.OL_Name, o.OL_Address, c.Name AS City, o.City_id, o.ChanelType_id, o.Route_id, o.OL_IsActive
FROM OR_Outlet o JOIN OR_Territory c ON c.Territory_id = o.City_id
WHERE instr(',' || replace(@OUTLET_LIST, ' ', '') || ',', ',' || o.OL_id || ',') > 0
  AND (@STAFFCHANNEL_ID IS NULL OR @STAFFCHANNEL_ID = 0 OR o.ChanelType_id = @STAFFCHANNEL_ID)
ORDER BY o.OL_id;
