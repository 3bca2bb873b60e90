-- Staff tree of the local database: the staff in a post on @Date who are still in it (no history kept locally).
SELECT StaffID, ParentID, Name, Level
  FROM EQ_Staff
 WHERE DateTo IS NULL AND DateFrom <= date(IFNULL(@Date, getdate()))
 ORDER BY Level, Name;
