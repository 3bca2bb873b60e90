-- Staff tree as it stood on @Date: everyone in a post on that day, under their manager.
SELECT StaffID, ParentID, Name, Level
  FROM EQ_Staff
 WHERE DateFrom <= date(IFNULL(@Date, getdate())) AND (DateTo IS NULL OR DateTo >= date(IFNULL(@Date, getdate())))
 ORDER BY Level, Name;
