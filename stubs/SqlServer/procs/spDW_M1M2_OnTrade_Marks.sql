-- The route outlets of the working merchandisers with their M1 (EvdaTraBSM) and M2 (EvdaTraSD) marks on @Date.
SELECT s.Merch_id, s.MerchName, o.OL_id, o.OLName, date(@Date) AS "Date:datetime",
       IFNULL(m.EvdaTraBSM, 0) AS "EvdaTraBSM:bit", IFNULL(m.EvdaTraSD, 0) AS "EvdaTraSD:bit"
  FROM tblSyncStatus s JOIN SV_Routes r ON r.Merch_id = s.Merch_id
  JOIN (SELECT DISTINCT Route_id, OL_id FROM SV_RouteOutlets) ro ON ro.Route_id = r.Route_id
  JOIN SV_Outlets o ON o.OL_id = ro.OL_id
  LEFT JOIN M1M2_Mark m ON m.Merch_id = s.Merch_id AND m.OL_id = o.OL_id AND m.Date = date(@Date)
 WHERE s.MerchStatus = 1 AND (@Supervisor_id IS NULL OR s.Supervisor_ID = @Supervisor_id) AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)
 ORDER BY s.MerchName, o.OLName;
