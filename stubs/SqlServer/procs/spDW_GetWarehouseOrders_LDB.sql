-- Equipment report of the local database (same rules as spDW_GetWarehouseOrders_New): the equipment as it stood on @DateEnd (@JustForDateEnd = 1), or the equipment set up or returned
-- between @DateStart and @DateEnd, with its outlet, distributor's warehouse and staff. Xml lists (<ids><id>n</id>...</ids>)
-- narrow it: @Staff, @Customer and @Warehouse when sent, @Model, @Brand, @Manufacturer, @TechCondition and @ContractStatus
-- when they hold an id, @OrderStatus (1 at a customer, 2 in a warehouse) likewise; each date range (From/To, either may be
-- NULL) keeps the units whose date lies in it: production year, a repair's recovery, invoice, reservation, contract,
-- set-up and return. The rows are its result set; @IsExportMode = 1 also keeps them in ##final<@@SPID>.
CREATE TABLE #orders AS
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
  LEFT JOIN EQ_EquipmentDates dt ON dt.POS_ID = e.POS_ID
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
   AND (@OrderStatus IS NULL OR instr(@OrderStatus, '<id>') = 0
        OR instr(@OrderStatus, '<id>' || CASE WHEN ol.GeographyID IS NULL THEN 2 ELSE 1 END || '</id>') > 0)
   AND (@RecoveryDateFrom IS NULL AND @RecoveryDateTo IS NULL OR EXISTS (SELECT 1 FROM EQ_Repair r WHERE r.POS_ID = e.POS_ID
        AND r.RecoveryDate >= date(IFNULL(@RecoveryDateFrom, '1900-01-01')) AND r.RecoveryDate <= date(IFNULL(@RecoveryDateTo, '9999-12-31'))))
   AND (@DateInvoiceFrom IS NULL OR dt.DateInvoice >= date(@DateInvoiceFrom)) AND (@DateInvoiceTo IS NULL OR dt.DateInvoice <= date(@DateInvoiceTo))
   AND (@ReservationDateFrom IS NULL OR dt.ReservationDate >= date(@ReservationDateFrom))
   AND (@ReservationDateTo IS NULL OR dt.ReservationDate <= date(@ReservationDateTo))
   AND (@ContractDateFrom IS NULL OR dt.ContractDate >= date(@ContractDateFrom)) AND (@ContractDateTo IS NULL OR dt.ContractDate <= date(@ContractDateTo))
   AND (@SystemDateFrom IS NULL OR e.SystemDateSetup >= date(@SystemDateFrom)) AND (@SystemDateTo IS NULL OR e.SystemDateSetup <= date(@SystemDateTo))
   AND (@ReturnSystemDateFrom IS NULL OR e.SystemDateReturn >= date(@ReturnSystemDateFrom))
   AND (@ReturnSystemDateTo IS NULL OR e.SystemDateReturn <= date(@ReturnSystemDateTo))
 ORDER BY d.DistrName, ol.GeographyName, e.Invent_No;
-- Export mode (@IsExportMode = 1) also keeps the rows in the global temp table ##final<@@SPID>, with every column the
-- exporter reads (those this report has no data for stay NULL).
SELECT 'DROP TABLE IF EXISTS ##final' || @@SPID || '; CREATE TABLE ##final' || @@SPID || ' (
       Invent_No nvarchar(20), SystemDateSetup datetime, SystemDateReturn datetime, MoveToWHDate,
       RM_name nvarchar(100), TRO_CurrentDistributor, TRO_CurrentWarehouse, TRO_CurrentWarehouseLocation, Ol_id,
       WH_CodeTo, ZKPOIPN, OLName nvarchar(100), OLTradingName, OLDeliveryAddress, ADDRESS nvarchar(200),
       OlContractNo nvarchar(20), StartDate, FactDateSetup, FactDateReturn, FirstInstallDate,
       POSGroup_Name nvarchar(50), POSType_Name nvarchar(50), POSBrand_Name nvarchar(50), Serial_No nvarchar(20),
       TechnicalCondition nvarchar(50), YearProduction int, POSType, DoorsQty int, Manufacturer nvarchar(50),
       ArrivalDate, RecoveryDate, InitialCost decimal(18,2), ResponsibleM3, Supervisor_name nvarchar(100),
       MerchName nvarchar(100), Merch_ChanelType, OLGroup_name2, CharacterOfSalesName, Project, Comment,
       LastDateOfConfirmation, LastDateOfTechStatus, TopCitiesName, OLSubTypeName, VolumeCategoryName, ScanWOrderNo,
       Ret_ScanWOrderNo, TRO_WorkSchema, TRO_DistrSAPCode, SAP_ID, POS_ID int, YearOfLost, OLCode nvarchar(50),
       OnRoute, OlContractId, EndDate, ContractStatus nvarchar(30), WOStatus, Ret_WOStatus, WOrderNo, Ret_WOrderNo,
       OLGroup_name, OLtype_name, OLStatus, OLSettlement, OLPopulation, OLDistrict_name, OLCntArea_name,
       OLCity_name nvarchar(100), OLCityArea_name, DSM_Name, MOL_ID, ReservationDate, CanUse, CollateralValue,
       TRO_CurrentTerritory, TRO_CurrentRegion, TRO_CurrentCustLocation, TRO_CurrentCustomer, OlTerritory_Name,
       Territory_Name_To, OLRegion_name nvarchar(100), OLRegion_name_To, Distr_name nvarchar(100), Distr_name_To,
       Distr_SAP nvarchar(50), Distr_SAP_To, WorkSchema, WorkSchema_To, BranchTerritory, BranchTerritory_To,
       Cust_name, Cust_Name_To, WH_CodeFrom, WarehouseName nvarchar(100), WarehouseNameTo, WarehouseTerritory,
       WarehouseTerritoryTo, DisposalDate, LastDateOfInventory, GroupName, CommentToAgreement, TULIP, isLinkDeal);
INSERT INTO ##final' || @@SPID || ' (
       POS_ID, Invent_No, Serial_No, POSGroup_Name, POSType_Name, POSBrand_Name, Manufacturer, DoorsQty,
       TechnicalCondition, YearProduction, InitialCost, OLCode, OLName, ADDRESS, OLCity_name, OLRegion_name,
       Distr_name, Distr_SAP, WarehouseName, MerchName, Supervisor_name, RM_name, OlContractNo, ContractStatus,
       SystemDateSetup, SystemDateReturn)
       SELECT * FROM #orders' AS "@@exec"
 WHERE @IsExportMode = 1;
SELECT * FROM #orders;
DROP TABLE #orders;
