-- All templates with their type, level, channel, approval and number of aims.
SELECT a.Action_ID, a.Action_Name, t.ActionType_Name AS ActionType, l.Level_Name AS Action_Level, ch.ChannelName AS Channel,
       a.isApproved, (SELECT COUNT(*) FROM MPT_Aim WHERE Action_ID = a.Action_ID) AS "AimCount:int"
FROM MPT_Action a LEFT JOIN MPT_ActionType t ON t.ActionType_ID = a.ActionType_ID
 LEFT JOIN MPT_ActionLevel l ON l.Level_ID = a.Action_Level LEFT JOIN DW_Channel ch ON ch.Channel_id = a.ChanelType_ID
ORDER BY a.Action_ID;
