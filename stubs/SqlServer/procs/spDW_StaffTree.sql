-- Staff in post today as a tree (ID, ParentID); with @ChanelType_ID only that channel's staff and the managers above the split.
SELECT Staff_id AS ID, Parent_id AS ParentID, StaffName AS Name, StaffLevel_ID
  FROM DW_Staff
 WHERE (DateTo IS NULL OR DateTo >= date('now', 'localtime'))
   AND (@ChanelType_ID IS NULL OR Channel_id IS NULL OR Channel_id = @ChanelType_ID)
 ORDER BY StaffLevel_ID DESC, StaffName;
