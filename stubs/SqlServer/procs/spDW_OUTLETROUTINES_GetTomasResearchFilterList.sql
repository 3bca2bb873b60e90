-- Research filters: the active ones, or all when @SelectAll = 1; of the channel when one is given.
SELECT TomasResearchFilter_ID, FilterName, ChanelType_id, IsActive FROM OR_ResearchFilter
WHERE (@SelectAll = 1 OR IsActive = 1)
  AND (@STAFFCHANNEL_ID IS NULL OR @STAFFCHANNEL_ID = 0 OR ChanelType_id = @STAFFCHANNEL_ID)
ORDER BY FilterName;
