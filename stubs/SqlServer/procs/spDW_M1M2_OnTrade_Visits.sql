-- Visits (as last recalculated) of the merchandisers per outlet and day from @Date to @EndDate, with the day's M1/M2 marks.
SELECT s.MerchName AS "M1", o.OLName AS "ТТ", date(v.VisitDate) AS "Дата:datetime", v.IsVisited AS "Визит:bit",
       IFNULL(m.EvdaTraBSM, 0) AS "M1 отметка:bit", IFNULL(m.EvdaTraSD, 0) AS "M2 отметка:bit"
  FROM M1M2_Visit v JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id JOIN SV_Outlets o ON o.OL_id = v.OL_id
  LEFT JOIN M1M2_Mark m ON m.Merch_id = v.Merch_id AND m.OL_id = v.OL_id AND m.Date = date(v.VisitDate)
 WHERE date(v.VisitDate) BETWEEN date(@Date) AND date(IFNULL(@EndDate, @Date)) AND s.MerchStatus = 1
   AND (@Supervisor_id IS NULL OR s.Supervisor_ID = @Supervisor_id) AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)
 ORDER BY 1, 3, 2;
