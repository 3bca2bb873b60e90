-- Staff working in the comma-separated city ids @sCities, with their active routes, of the channel when one is given.
SELECT s.Staff_id, s.StaffName, s.City_id, s.ChanelType_id, r.Route_id, r.RouteName
FROM OR_Staff s JOIN OR_Route r ON r.Staff_id = s.Staff_id AND r.IsActive = 1
WHERE instr(',' || replace(@sCities, ' ', '') || ',', ',' || s.City_id || ',') > 0
  AND (@STAFFCHANNEL_ID IS NULL OR s.ChanelType_id = @STAFFCHANNEL_ID)
ORDER BY s.StaffName, r.RouteName;
