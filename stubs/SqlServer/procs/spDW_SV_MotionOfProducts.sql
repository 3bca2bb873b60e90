-- SV report "Products motion": every order line of the period's visits with ordered, sold, taken off and remaining volumes and the recommended order.
SELECT cu.Cust_Name, sv.Supervisor_name, c.City_Name, d.District_Name, rg.Region_Name, o.Area_Name, o.Territory_Type, s.MerchName,
       CASE s.MerchStatus WHEN 1 THEN 'Работает' ELSE 'Уволен' END AS MerchStatus, v.VisitDate AS OrderDate, ol.OrderedVolume, ol.OrderedQty,
       ol.SoldVolume AS SaledOrderedProductVolume, v.VisitDate AS SaleDate, ol.ToTakeOffVolume, ol.RemainsVolume,
       MAX(ol.SoldVolume - ol.OrderedVolume, 0) AS "WithoutOrder:decimal(18,2)", MAX(ol.OrderedVolume - ol.SoldVolume, 0) AS "OverOrdered:decimal(18,2)",
       o.OL_id, o.OL_Code, CASE o.Status WHEN 2 THEN 'Активная' ELSE 'Закрыта' END AS OutletsSatus, ot.OLtype_name, st.OLSubTypeName, o.OLName,
       o.OLDeliveryAddress, o.OLTradingName, o.OLAddress, p.Product_id, p.ProductName, p.ProdGroupName, p.ProdTypeName, p.Unit_Name,
       p.Packing_Capacity, p.Packing_Type, p.ProductCnName, s.Merch_id, o.ProximityFactor, c.Population, ol.RemainsQty, ol.RecVolume, ol.RecQty,
       ol.UseRecommended, ol.IsRecommended, p.IsTop, v.Visit_id,
       (SELECT COUNT(*) FROM SV_Visits v2 JOIN SV_OrderLines ol2 ON ol2.Visit_id = v2.Visit_id
         WHERE v2.OL_id = v.OL_id AND ol2.Product_id = ol.Product_id AND ol2.IsRecommended = 1
           AND date(v2.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)) AS "RecOrderCount:int"
  FROM SV_Visits v
  JOIN SV_OrderLines ol ON ol.Visit_id = v.Visit_id
  JOIN SV_Products p ON p.Product_id = ol.Product_id
  JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN SV_Outlets o ON o.OL_id = v.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
  JOIN SV_Cities c ON c.City_id = o.City_id
  JOIN SV_Districts d ON d.District_id = c.District_id
  JOIN SV_Regions rg ON rg.Region_id = d.Region_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
 WHERE date(v.VisitDate) BETWEEN date(@lowerDate) AND date(@upperDate)
   AND @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 ORDER BY v.VisitDate, s.MerchName, o.OL_id, p.Product_id;
