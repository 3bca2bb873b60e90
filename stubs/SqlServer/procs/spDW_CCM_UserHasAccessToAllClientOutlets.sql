-- 1 when the login may see every outlet of the client: staff above the channel split see all, others only their channel's outlets.
SELECT CASE WHEN EXISTS (
  SELECT 1 FROM CM_Outlet o JOIN DW_Staff s ON s.Login = suser_sname() AND s.Channel_id IS NOT NULL AND s.Channel_id <> o.CHANNEL_ID
  WHERE o.CLIENT_ID = @CLIENT_ID) THEN 0 ELSE 1 END AS "HasAccess:bit";
