-- SV report "Outlet base": card, contract and bank details of the route outlets of the chosen merchandisers, their equipment, and bottled and keg
-- sales, planned and made visits of the month of the latest sale (current) and of the month before (previous).
WITH cur AS (SELECT date(MAX(Date), 'start of month') AS m FROM SV_OutletSales),
mo AS (SELECT DISTINCT r.Merch_id, ro.OL_id FROM SV_Routes r JOIN SV_RouteOutlets ro ON ro.Route_id = r.Route_id)
SELECT o.OL_id, o.OL_Code, st.OLSubTypeName, ot.OLtype_name, o.OLName, o.OLDeliveryAddress, o.OLTradingName, o.OLAddress,
       CASE o.Status WHEN 2 THEN 'Активная' ELSE 'Закрыта' END AS OutletsSatus, d.District_Name, c.City_Name, o.OLDirector,
       IFNULL((SELECT SUM(x.BottledVolume) FROM SV_OutletSales x WHERE x.OL_id = o.OL_id AND date(x.Date, 'start of month') = date(cur.m, '-1 month')), 0) AS "PreviousBottledSales:decimal(18,2)",
       IFNULL((SELECT SUM(x.KegVolume) FROM SV_OutletSales x WHERE x.OL_id = o.OL_id AND date(x.Date, 'start of month') = date(cur.m, '-1 month')), 0) AS "PreviousKegSales:decimal(18,2)",
       IFNULL((SELECT SUM(x.BottledVolume) FROM SV_OutletSales x WHERE x.OL_id = o.OL_id AND date(x.Date, 'start of month') = cur.m), 0) AS "CurrentBottledSales:decimal(18,2)",
       IFNULL((SELECT SUM(x.KegVolume) FROM SV_OutletSales x WHERE x.OL_id = o.OL_id AND date(x.Date, 'start of month') = cur.m), 0) AS "CurrentKegSales:decimal(18,2)",
       (SELECT COUNT(*) FROM SV_Equipment e WHERE e.OL_id = o.OL_id AND e.EquipmentType = 'Fridge') AS "FridgeNumber:int",
       (SELECT COUNT(*) FROM SV_Equipment e WHERE e.OL_id = o.OL_id AND e.EquipmentType = 'Cooler') AS "CoolerNumber:int",
       (SELECT COUNT(*) FROM SV_Visits v WHERE v.OL_id = o.OL_id AND v.Merch_id = s.Merch_id AND date(v.VisitDate, 'start of month') = cur.m) AS "PlanedVisitsCount:int",
       (SELECT COUNT(*) FROM SV_Visits v WHERE v.OL_id = o.OL_id AND v.Merch_id = s.Merch_id AND v.IsVisited = 1 AND date(v.VisitDate, 'start of month') = cur.m) AS "TotalVisitsCount:int",
       o.ProximityFactor, o.OLTelephone, o.OLFax, o.OLEmail, o.OLPurchManager, o.OLMarkManager, o.OLMarkManagerPhone, o.OLAccountant, o.OLAccountantPhone,
       o.ContractNumber, o.ContractDate, o.RR, o.BankCode, o.BankName, o.BankAddress, o.ZKPO, o.VATN, o.IPN, o.OLSize, o.OLWHSize, o.Area_Name,
       sv.Supervisor_name, s.MerchName
  FROM tblSyncStatus s
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN mo ON mo.Merch_id = s.Merch_id
  JOIN SV_Outlets o ON o.OL_id = mo.OL_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
  JOIN SV_Cities c ON c.City_id = o.City_id
  JOIN SV_Districts d ON d.District_id = c.District_id
  CROSS JOIN cur
 WHERE @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 ORDER BY sv.Supervisor_name, s.MerchName, o.OL_id;
