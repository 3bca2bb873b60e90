-- 1 when the login may see every promotional outlet of the contract: staff above the channel split see all, others only their channel.
SELECT CASE WHEN EXISTS (
  SELECT 1 FROM CM_ContractOutlet co JOIN CM_Outlet o ON o.OL_ID = co.OL_ID
  JOIN DW_Staff s ON s.Login = suser_sname() AND s.Channel_id IS NOT NULL AND s.Channel_id <> o.CHANNEL_ID
  WHERE co.CONTRACT_ID = @CONTRACT_ID AND co.IS_CONTROL = 0) THEN 0 ELSE 1 END AS "HasAccess:int";
