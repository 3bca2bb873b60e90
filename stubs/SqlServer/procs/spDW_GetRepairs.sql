-- Reparation report: the repair applications made between @DateStart and @DateEnd, with the equipment, its outlet, distributor
-- and staff. Xml lists (<ids><id>n</id>...</ids>) narrow it when they hold an id (@Customer and @Warehouse when sent):
-- @Staff (merchandisers), @Regions (the outlet's city or region), @ServicesCentres, @RepairStatus, @Model, @Brand,
-- @Manufacturer; @IsRepeated, @IsDiagnostic and @IsFalseAlarm when 1 keep only such applications. Details when 1:
-- @ShowBreakagesDetails the breakage, @ShowBreakageTypesDetails its type, @ShowRepairWorksDetails and @ShowSparePartsDetails
-- one row per work done / spare part used (DetailKind, DetailName, DetailCost).
SELECT r.POSRepairs_ID AS "POSRepairs_ID:int", e.Invent_No, e.Serial_No, m.TypeName AS POSType_Name, m.BrandName AS POSBrand_Name,
       m.Manufacturer, ol.GeographyName AS OLName, city.GeographyName AS OLCity_name, reg.GeographyName AS OLRegion_name,
       d.DistrName AS Distr_name, merch.Name AS MerchName, r.ServiceCentre, r.RepairStatus,
       CASE WHEN @ShowBreakagesDetails = 1 THEN r.Breakage END AS Breakage,
       CASE WHEN @ShowBreakageTypesDetails = 1 THEN bt.BreakageType END AS BreakageType,
       CASE dtl.Kind WHEN 'W' THEN 'Работа' WHEN 'P' THEN 'Запчасть' END AS DetailKind, dtl.Name AS DetailName,
       dtl.Cost AS "DetailCost:decimal(18,2)",
       r.ApplicationDate AS "ApplicationDate:datetime", r.RecoveryDate AS "RecoveryDate:datetime",
       r.RepairCost AS "RepairCost:decimal(18,2)", r.IsRepeated AS "IsRepeated:bit", r.IsDiagnostic AS "IsDiagnostic:bit",
       r.IsFalseAlarm AS "IsFalseAlarm:bit"
  FROM EQ_Repair r
  JOIN EQ_Equipment e ON e.POS_ID = r.POS_ID
  JOIN EQ_Model m ON m.ModelID = e.ModelID
  JOIN EQ_Distributor d ON d.DistrID = e.DistrID
  LEFT JOIN EQ_Geography ol ON ol.GeographyID = e.OL_id
  LEFT JOIN EQ_Geography city ON city.GeographyID = ol.ParentID
  LEFT JOIN EQ_Geography reg ON reg.GeographyID = city.ParentID
  LEFT JOIN EQ_Staff merch ON merch.StaffID = e.MerchID
  LEFT JOIN EQ_BreakageType bt ON bt.Breakage = r.Breakage
  LEFT JOIN EQ_RepairDetail dtl ON dtl.POSRepairs_ID = r.POSRepairs_ID
        AND (dtl.Kind = 'W' AND @ShowRepairWorksDetails = 1 OR dtl.Kind = 'P' AND @ShowSparePartsDetails = 1)
 WHERE r.ApplicationDate BETWEEN date(@DateStart) AND date(@DateEnd)
   AND (@Staff IS NULL OR instr(@Staff, '<id>') = 0 OR instr(@Staff, '<id>' || merch.StaffID || '</id>') > 0)
   AND (@Regions IS NULL OR instr(@Regions, '<id>') = 0 OR instr(@Regions, '<id>' || city.GeographyID || '</id>') > 0
        OR instr(@Regions, '<id>' || reg.GeographyID || '</id>') > 0)
   AND (@Customer IS NULL OR instr(@Customer, '<id>' || ol.GeographyID || '</id>') > 0)
   AND (@Warehouse IS NULL OR instr(@Warehouse, '<id>' || e.DistrID || '</id>') > 0)
   AND (@ServicesCentres IS NULL OR instr(@ServicesCentres, '<id>') = 0 OR instr(@ServicesCentres, '<id>' || r.ServiceCentreID || '</id>') > 0)
   AND (@RepairStatus IS NULL OR instr(@RepairStatus, '<id>') = 0 OR instr(@RepairStatus, '<id>' || r.RepairStatusID || '</id>') > 0)
   AND (@Model IS NULL OR instr(@Model, '<id>') = 0 OR instr(@Model, '<id>' || e.ModelID || '</id>') > 0)
   AND (@Brand IS NULL OR instr(@Brand, '<id>') = 0 OR instr(@Brand, '<id>' || m.BrandID || '</id>') > 0)
   AND (@Manufacturer IS NULL OR instr(@Manufacturer, '<id>') = 0 OR instr(@Manufacturer, '<id>' || m.ManufacturerID || '</id>') > 0)
   AND (@IsRepeated IS NULL OR r.IsRepeated = 1)
   AND (@IsDiagnostic IS NULL OR r.IsDiagnostic = 1)
   AND (@IsFalseAlarm IS NULL OR r.IsFalseAlarm = 1)
   AND (@DateProductionFrom IS NULL OR e.YearProduction >= CAST(strftime('%Y', @DateProductionFrom) AS INT))
   AND (@DateProductionTo IS NULL OR e.YearProduction <= CAST(strftime('%Y', @DateProductionTo) AS INT))
   AND (@RecoveryDateFrom IS NULL OR r.RecoveryDate >= date(@RecoveryDateFrom))
   AND (@RecoveryDateTo IS NULL OR r.RecoveryDate <= date(@RecoveryDateTo))
 ORDER BY r.ApplicationDate DESC, dtl.Kind DESC, dtl.Name;
