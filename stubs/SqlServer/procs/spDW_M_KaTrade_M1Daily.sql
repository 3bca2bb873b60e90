-- Outlets of a working KA merchandiser (or of all of a supervisor's) by day of the month from @DateFrom to @DateTo:
-- 1 visited, 0 planned and not visited, NULL not planned that day.
SELECT MerchName AS "M1", OLName, OLDeliveryAddress,
       MAX(CASE WHEN d = 1 THEN IsVisited END) AS "1:int",
       MAX(CASE WHEN d = 2 THEN IsVisited END) AS "2:int",
       MAX(CASE WHEN d = 3 THEN IsVisited END) AS "3:int",
       MAX(CASE WHEN d = 4 THEN IsVisited END) AS "4:int",
       MAX(CASE WHEN d = 5 THEN IsVisited END) AS "5:int",
       MAX(CASE WHEN d = 6 THEN IsVisited END) AS "6:int",
       MAX(CASE WHEN d = 7 THEN IsVisited END) AS "7:int",
       MAX(CASE WHEN d = 8 THEN IsVisited END) AS "8:int",
       MAX(CASE WHEN d = 9 THEN IsVisited END) AS "9:int",
       MAX(CASE WHEN d = 10 THEN IsVisited END) AS "10:int",
       MAX(CASE WHEN d = 11 THEN IsVisited END) AS "11:int",
       MAX(CASE WHEN d = 12 THEN IsVisited END) AS "12:int",
       MAX(CASE WHEN d = 13 THEN IsVisited END) AS "13:int",
       MAX(CASE WHEN d = 14 THEN IsVisited END) AS "14:int",
       MAX(CASE WHEN d = 15 THEN IsVisited END) AS "15:int",
       MAX(CASE WHEN d = 16 THEN IsVisited END) AS "16:int",
       MAX(CASE WHEN d = 17 THEN IsVisited END) AS "17:int",
       MAX(CASE WHEN d = 18 THEN IsVisited END) AS "18:int",
       MAX(CASE WHEN d = 19 THEN IsVisited END) AS "19:int",
       MAX(CASE WHEN d = 20 THEN IsVisited END) AS "20:int",
       MAX(CASE WHEN d = 21 THEN IsVisited END) AS "21:int",
       MAX(CASE WHEN d = 22 THEN IsVisited END) AS "22:int",
       MAX(CASE WHEN d = 23 THEN IsVisited END) AS "23:int",
       MAX(CASE WHEN d = 24 THEN IsVisited END) AS "24:int",
       MAX(CASE WHEN d = 25 THEN IsVisited END) AS "25:int",
       MAX(CASE WHEN d = 26 THEN IsVisited END) AS "26:int",
       MAX(CASE WHEN d = 27 THEN IsVisited END) AS "27:int",
       MAX(CASE WHEN d = 28 THEN IsVisited END) AS "28:int",
       MAX(CASE WHEN d = 29 THEN IsVisited END) AS "29:int",
       MAX(CASE WHEN d = 30 THEN IsVisited END) AS "30:int",
       MAX(CASE WHEN d = 31 THEN IsVisited END) AS "31:int"
  FROM (SELECT s.MerchName, o.OL_id, o.OLName, o.OLDeliveryAddress, CAST(strftime('%d', v.VisitDate) AS int) AS d, v.IsVisited
          FROM SV_Visits v JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id JOIN SV_Outlets o ON o.OL_id = v.OL_id
          JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
         WHERE s.MerchStatus = 1 AND date(v.VisitDate) BETWEEN date(@DateFrom) AND date(@DateTo)
           AND (@M1_ID IS NULL OR v.Merch_id = @M1_ID) AND (@SPV_ID IS NULL OR s.Supervisor_ID = @SPV_ID))
 GROUP BY MerchName, OL_id, OLName, OLDeliveryAddress ORDER BY MerchName, OLName;
