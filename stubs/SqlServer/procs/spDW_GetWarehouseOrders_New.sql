-- Equipment report: the equipment as it stood on @DateEnd (@JustForDateEnd = 1), or the equipment set up or returned
-- between @DateStart and @DateEnd, with its outlet, distributor's warehouse and staff. Xml lists (<ids><id>n</id>...</ids>)
-- narrow it: @Staff, @Customer and @Warehouse when sent, @Model, @Brand, @Manufacturer, @TechCondition and @ContractStatus
-- when they hold an id.
WITH e AS (
  SELECT eq.*, CASE WHEN eq.SystemDateSetup <= date(@DateEnd) AND (eq.SystemDateReturn IS NULL OR eq.SystemDateReturn > date(@DateEnd))
                    THEN 1 ELSE 0 END AS AtOutlet
    FROM EQ_Equipment eq)
SELECT e.POS_ID AS "POS_ID:int", e.Invent_No, e.Serial_No, m.GroupName AS POSGroup_Name, m.TypeName AS POSType_Name,
       m.BrandName AS POSBrand_Name, m.Manufacturer, m.DoorsQty AS "DoorsQty:int", t.TechCondition AS TechnicalCondition,
       e.YearProduction AS "YearProduction:int", e.InitialCost AS "InitialCost:decimal(18,2)",
       ol.GeographyCode AS OLCode, ol.GeographyName AS OLName, ol.Address AS ADDRESS, city.GeographyName AS OLCity_name,
       reg.GeographyName AS OLRegion_name, d.DistrName AS Distr_name, d.SAPCode AS Distr_SAP,
       CASE WHEN ol.GeographyID IS NULL THEN d.WarehouseName END AS WarehouseName,
       merch.Name AS MerchName, sv.Name AS Supervisor_name, rm.Name AS RM_name,
       e.OlContractNo, e.ContractStatus, e.SystemDateSetup AS "SystemDateSetup:datetime", e.SystemDateReturn AS "SystemDateReturn:datetime"
  FROM e
  JOIN EQ_Model m ON m.ModelID = e.ModelID
  JOIN EQ_Distributor d ON d.DistrID = e.DistrID
  LEFT JOIN EQ_TechCondition t ON t.TechConditionID = e.TechConditionID
  LEFT JOIN EQ_Geography ol ON ol.GeographyID = e.OL_id AND (e.AtOutlet = 1 OR @JustForDateEnd = 0)
  LEFT JOIN EQ_Geography city ON city.GeographyID = ol.ParentID
  LEFT JOIN EQ_Geography reg ON reg.GeographyID = city.ParentID
  LEFT JOIN EQ_Staff merch ON merch.StaffID = e.MerchID AND ol.GeographyID IS NOT NULL
  LEFT JOIN EQ_Staff sv ON sv.StaffID = merch.ParentID
  LEFT JOIN EQ_Staff rm ON rm.StaffID = sv.ParentID
 WHERE (@JustForDateEnd = 1
        OR e.SystemDateSetup BETWEEN date(IFNULL(@DateStart, '1900-01-01')) AND date(@DateEnd)
        OR e.SystemDateReturn BETWEEN date(IFNULL(@DateStart, '1900-01-01')) AND date(@DateEnd))
   AND (@Staff IS NULL OR instr(@Staff, '<id>' || merch.StaffID || '</id>') > 0)
   AND (@Customer IS NULL OR instr(@Customer, '<id>' || ol.GeographyID || '</id>') > 0)
   AND (@Warehouse IS NULL OR instr(@Warehouse, '<id>' || e.DistrID || '</id>') > 0)
   AND (@Model IS NULL OR instr(@Model, '<id>') = 0 OR instr(@Model, '<id>' || e.ModelID || '</id>') > 0)
   AND (@Brand IS NULL OR instr(@Brand, '<id>') = 0 OR instr(@Brand, '<id>' || m.BrandID || '</id>') > 0)
   AND (@Manufacturer IS NULL OR instr(@Manufacturer, '<id>') = 0 OR instr(@Manufacturer, '<id>' || m.ManufacturerID || '</id>') > 0)
   AND (@TechCondition IS NULL OR instr(@TechCondition, '<id>') = 0 OR instr(@TechCondition, '<id>' || e.TechConditionID || '</id>') > 0)
   AND (@ContractStatus IS NULL OR instr(@ContractStatus, '<id>' || e.ContractStatusID || '</id>') > 0)
   AND (@DateProductionFrom IS NULL OR e.YearProduction >= CAST(strftime('%Y', @DateProductionFrom) AS INT))
   AND (@DateProductionTo IS NULL OR e.YearProduction <= CAST(strftime('%Y', @DateProductionTo) AS INT))
 ORDER BY d.DistrName, ol.GeographyName, e.Invent_No;
