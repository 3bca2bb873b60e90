-- SV report "Active outlets TOP10": the route outlets of the chosen merchandisers; OL_Has is the outlet's id when it ordered a TOP SKU in the period.
SELECT sv.Supervisor_name, s.MerchName, ot.OLtype_name, st.OLSubTypeName, o.OLTradingName, o.OLDeliveryAddress, o.OLName, o.OLAddress,
       c.City_Name, d.District_Name, o.OL_id, o.OL_Code, CASE o.Status WHEN 2 THEN 'Активная' ELSE 'Закрыта' END AS OutletsSatus, cu.Cust_Name,
       rg.Region_Name, s.Merch_id AS Merch_Id, CASE s.MerchStatus WHEN 1 THEN 'Работает' ELSE 'Уволен' END AS MerchandiserStatus, o.Area_Name,
       o.Territory_Type, o.ProximityFactor,
       (SELECT MAX(v.OL_id) FROM SV_Visits v JOIN SV_OrderLines ol ON ol.Visit_id = v.Visit_id JOIN SV_Products p ON p.Product_id = ol.Product_id
         WHERE v.OL_id = o.OL_id AND v.Merch_id = s.Merch_id AND p.IsTop = 1 AND ol.OrderedVolume > 0
           AND date(v.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)) AS OL_Has
  FROM tblSyncStatus s
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN (SELECT DISTINCT r.Merch_id, ro.OL_id FROM SV_Routes r JOIN SV_RouteOutlets ro ON ro.Route_id = r.Route_id) mo ON mo.Merch_id = s.Merch_id
  JOIN SV_Outlets o ON o.OL_id = mo.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
  JOIN SV_Cities c ON c.City_id = o.City_id
  JOIN SV_Districts d ON d.District_id = c.District_id
  JOIN SV_Regions rg ON rg.Region_id = d.Region_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
 WHERE @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 ORDER BY sv.Supervisor_name, s.MerchName, o.OL_id;
