-- SV report "Visits analysis": per route outlet and product ordered in the period, visits, effective visits and planned visits.
WITH RECURSIVE days(day) AS (SELECT date(@lowerDate) UNION ALL SELECT date(day, '+1 day') FROM days WHERE day < date(@upperDate)),
mo AS (SELECT DISTINCT r.Merch_id, ro.OL_id FROM SV_Routes r JOIN SV_RouteOutlets ro ON ro.Route_id = r.Route_id),
pl AS (SELECT r.Merch_id, ro.OL_id, COUNT(*) AS OLSchedule FROM days JOIN SV_RouteOutlets ro ON ro.WeekDay = CAST(strftime('%w', days.day) AS INT)
        JOIN SV_Routes r ON r.Route_id = ro.Route_id GROUP BY r.Merch_id, ro.OL_id),
vs AS (SELECT Merch_id, OL_id, SUM(IsVisited) AS OL_Visited, SUM(IsVisited * IsEffective) AS OL_Visited_IsEffective FROM SV_Visits
        WHERE date(VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate) GROUP BY Merch_id, OL_id),
op AS (SELECT v.Merch_id, v.OL_id, ol.Product_id, SUM(ol.OrderedVolume) AS Ordered, SUM(ol.RemainsVolume) AS Remains FROM SV_Visits v
        JOIN SV_OrderLines ol ON ol.Visit_id = v.Visit_id WHERE date(v.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)
        GROUP BY v.Merch_id, v.OL_id, ol.Product_id)
SELECT sv.Supervisor_name, s.MerchName, o.OLCardDate, IFNULL(vs.OL_Visited, 0) AS "OL_Visited:bigint", IFNULL(vs.OL_Visited_IsEffective, 0) AS "OL_Visited_IsEffective:bigint",
       IFNULL(pl.OLSchedule, 0) AS "OLSchedule:bigint", o.OL_id, o.OL_Code, ot.OLtype_name, st.OLSubTypeName, o.OLName, o.OLDeliveryAddress,
       p.ProdGroupName, p.ProdTypeName, p.Unit_Name, p.Packing_Capacity, p.Packing_Type, p.ProductCnName, o.ProximityFactor
  FROM tblSyncStatus s
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN mo ON mo.Merch_id = s.Merch_id
  JOIN SV_Outlets o ON o.OL_id = mo.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
  LEFT JOIN pl ON pl.Merch_id = s.Merch_id AND pl.OL_id = o.OL_id
  LEFT JOIN vs ON vs.Merch_id = s.Merch_id AND vs.OL_id = o.OL_id
  LEFT JOIN op ON op.Merch_id = s.Merch_id AND op.OL_id = o.OL_id
  LEFT JOIN SV_Products p ON p.Product_id = op.Product_id
 WHERE @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 ORDER BY sv.Supervisor_name, s.MerchName, o.OL_id, p.Product_id;
