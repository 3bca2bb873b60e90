-- SV report "Failed visits": per merchandiser, outlet and reason, the visits of the period that did not take place.
SELECT sv.Supervisor_name, s.MerchName, COUNT(*) AS "FailedVisitsCount:int", o.OL_id, o.OL_Code, v.Reason, o.OLDeliveryAddress AS FactTT, o.OLAddress AS LawTT,
       st.OLSubTypeName, ot.OLtype_name, o.OLName, o.OLDeliveryAddress, o.OLTradingName, o.OLAddress,
       CASE o.Status WHEN 2 THEN 'Активная' ELSE 'Закрыта' END AS OutletsSatus, CASE s.MerchStatus WHEN 1 THEN 'Работает' ELSE 'Уволен' END AS MerchStatus,
       cu.Cust_Name, c.City_Name, MAX(v.NotVisitedComments) AS Comments, o.OLCardDate
  FROM SV_Visits v
  JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN SV_Outlets o ON o.OL_id = v.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
  JOIN SV_Cities c ON c.City_id = o.City_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
 WHERE v.IsVisited = 0 AND date(v.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)
   AND @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 GROUP BY sv.Supervisor_name, s.MerchName, s.MerchStatus, o.OL_id, v.Reason
 ORDER BY sv.Supervisor_name, s.MerchName, o.OL_id;
