-- Outlets of research filter @TomasResearchFilter_ID, of the channel when one is given.
SELECT o.OL_id, o.OL_Name, o.OL_Address, c.Name AS City, o.City_id, o.ChanelType_id, o.Route_id, o.OL_IsActive
FROM OR_ResearchOutlet f
JOIN OR_Outlet o ON o.OL_id = f.OL_id
JOIN OR_Territory c ON c.Territory_id = o.City_id
WHERE f.TomasResearchFilter_ID = @TomasResearchFilter_ID
  AND (@STAFFCHANNEL_ID IS NULL OR @STAFFCHANNEL_ID = 0 OR o.ChanelType_id = @STAFFCHANNEL_ID)
ORDER BY o.OL_id;
