-- SV report "Visit comments analysis": the visits of the period that carry a reason or a comment, one row each.
SELECT sv.Supervisor_name, s.MerchName, ot.OLtype_name, st.OLSubTypeName, o.OL_id, o.OLTradingName, o.OLAddress, o.OLName, o.OLDeliveryAddress,
       CASE s.MerchStatus WHEN 1 THEN 'Работает' ELSE 'Уволен' END AS MerchStatus, CASE o.Status WHEN 2 THEN 'Активная' ELSE 'Закрыта' END AS OutletsSatus,
       o.OLCardDate, v.Reason, v.NotVisitedComments, v.Comments AS CommentsByVisit
  FROM SV_Visits v
  JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN SV_Outlets o ON o.OL_id = v.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
 WHERE (v.Reason IS NOT NULL OR v.NotVisitedComments IS NOT NULL OR v.Comments IS NOT NULL)
   AND date(v.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)
   AND @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 ORDER BY sv.Supervisor_name, s.MerchName, v.VisitDate, o.OL_id;
