-- SV report "Routes by outlets": every visit of the period with its route, order, remains and sales totals, start, end and duration.
SELECT v.VisitDate AS Date, r.RouteName, o.OLTradingName, o.OLAddress, o.OLName, o.OLDeliveryAddress, sv.Supervisor_name, s.MerchName,
       st.OLSubTypeName, ot.OLtype_name, o.OL_Code, o.OL_id,
       (SELECT SUM(ol.OrderedVolume) FROM SV_OrderLines ol WHERE ol.Visit_id = v.Visit_id) AS "OrdersCount:decimal(18,2)",
       (SELECT SUM(ol.RemainsVolume) FROM SV_OrderLines ol WHERE ol.Visit_id = v.Visit_id) AS "RemaindersCount:decimal(18,2)",
       (SELECT SUM(ol.SoldVolume) FROM SV_OrderLines ol WHERE ol.Visit_id = v.Visit_id) AS "SoldCount:decimal(18,2)",
       v.BeginTime, v.EndTime,
       printf('%02d:%02d', ((strftime('%s', '2000-01-01 ' || v.EndTime) - strftime('%s', '2000-01-01 ' || v.BeginTime)) / 60) / 60,
                           ((strftime('%s', '2000-01-01 ' || v.EndTime) - strftime('%s', '2000-01-01 ' || v.BeginTime)) / 60) % 60) AS Duration,
       v.Comments
  FROM SV_Visits v
  JOIN SV_Routes r ON r.Route_id = v.Route_id
  JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN SV_Outlets o ON o.OL_id = v.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
 WHERE v.IsVisited = 1 AND date(v.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)
   AND @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 ORDER BY v.VisitDate, s.MerchName, v.BeginTime;
