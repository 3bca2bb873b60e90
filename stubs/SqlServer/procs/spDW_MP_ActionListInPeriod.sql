-- Actions running at some time between @StardDate and @EndDate.
SELECT Action_ID AS "Action_ID:int", ActionName, DateStart AS "DateStart:datetime", DateEnd AS "DateEnd:datetime"
  FROM OI_Action
 WHERE DateStart <= date(@EndDate) AND DateEnd >= date(@StardDate)
 ORDER BY DateStart, ActionName;
