/*
 * Fetches report data through stored procedures and reshapes the results into DataTables for
 * filter trees, lookup lists and the main report grid. When IsLDB is true, each tree method calls
 * the _LDB variant of its procedure. Each tree or list method runs one procedure and keeps only
 * its first result table; some also read a level number from a second result table, and some copy,
 * filter or extend the rows before returning them. GetMainReportData turns ReportInfo filters into
 * procedure parameters. ExportToFie reads the global temporary table ##final, suffixed with the
 * session id from GetSPID, and writes its rows into the workbook at the given path, overwriting
 * that file.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

using Ixvonex.Reports.DataAccess;

using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

namespace SyraRix.Reports.EquipmentAccounting
{
    /// <summary>
    /// Stateless helper: every member is static and goes through DataAccessLayer, so the results
    /// depend only on the database and the IsLDB flag.
    /// </summary>
    static class DataProvider
    {
        #region Consts

        /// <summary>
        /// GetProjectsList writes this value into a project row whose first column is DBNull, or
        /// appends it as a new row when no such row exists.
        /// </summary>
        private const string INDEFINITE_PROJECT = "Неопределенный";
        /// <summary>
        /// Four spaces that GetProjectsList writes into the first row whose Project value is null
        /// or empty.
        /// </summary>
        private const string EMPTY_PROJECT = "    ";

        #endregion Consts


        #region Properties

        /// <summary>
        /// Gets a value indicating whether [it is LDB].
        /// </summary>
        /// <value><c>true</c> if [it is LDB]; otherwise, <c>false</c>.</value>
        public static bool IsLDB
        {
            // Read on every call, so each procedure-name choice below follows the current
            // DataAccessLayer setting.
            get { return DataAccessLayer.IsLDB; }
        }

        #endregion Properties

        #region Get trees

        /// <summary>
        /// Gets the territory tree.
        /// </summary>
        /// <param name="levelFrom">The level from.</param>
        /// <param name="levelTo">The level to.</param>
        /// <returns></returns>
        public static DataTable GetTerritoryTree(int levelFrom, int levelTo)
        {
            DataTable retTable = null;
            // The level bounds are passed to the procedure unchanged; this method does no range
            // checking of its own.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure
                (
                    IsLDB ? "spDW_GetTerritoryTree_LDB" : "spDW_GetTerritoryTree",
                    new SqlParameter("LevelFrom", levelFrom),
                    new SqlParameter("LevelTo", levelTo)
                );

            // Returns null when the call gives no DataSet or an empty one, so callers must handle
            // a null table.
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }
        /// <summary>
        /// Gets the distributors tree.
        /// </summary>
        /// <param name="distrLevel">The distribution lavel.</param>
        /// <returns></returns>
        public static DataTable GetDistributorsTree(out int distrLevel)
        {
            DataTable retTable = null;

            // This procedure and its _LDB variant take no parameters.
            DataSet dsTable = IsLDB ?
                DataAccessLayer.ExecuteStoredProcedure("spDW_GetDistributorsTree_LDB") :
                DataAccessLayer.ExecuteStoredProcedure("spDW_GetDistributorsTree");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            // The level comes from the first cell of the second result table. The cast assumes
            // that cell holds an int and that the table has at least one row.
            if (dsTable != null && dsTable.Tables.Count > 1)
            {
                distrLevel = (int)dsTable.Tables[1].Rows[0][0];
            }
            else
            {
                // Fallback level used when the procedure returns only one result table.
                distrLevel = 4;
            }

            return retTable;
        }
        /// <summary>
        /// Gets the staffing tree.
        /// </summary>
        /// <param name="date">The date.</param>
        /// <returns></returns>
        public static DataTable GetStaffingTree(DateTime date)
        {
            DataTable retTable = null;
            // The _LDB variant and the other variant differ in name, but both receive the same
            // Date parameter.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure
                (
                    IsLDB ? "spDW_GetStaffTree_LDB" : "spDW_GetHistoryStaff",
                    new SqlParameter("Date", date)
                );

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            DataView dv = retTable.DefaultView;
            // Drops rows with Level 0. ToTable then builds a new table from the filtered view, so
            // the procedure's own table is not returned.
            dv.RowFilter = "Level > 0";
            retTable = dv.ToTable();

            return retTable;
        }

        /// <summary>
        /// Gets the warehouse tree.
        /// </summary>
        /// <param name="warehouseLevel">The warehouse level.</param>
        /// <returns></returns>
        public static DataTable GetWarehouseTree(out int warehouseLevel)
        {
            DataTable retTable = null;
            // Same pattern as GetDistributorsTree, but the procedures are in the Pos schema and
            // the fallback level is 7.
            DataSet dsTable = IsLDB ?
                DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehouseLocationTree_LDB") :
                DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehouseLocationTree");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            if (dsTable != null && dsTable.Tables.Count > 1)
            {
                // The level is set before the rows are copied, so callers get it even though the
                // returned table is rebuilt below.
                warehouseLevel = (int)dsTable.Tables[1].Rows[0][0];
            }
            else
            {
                warehouseLevel = 7;
            }

            // The copy keeps only these seven columns, with their names spelled exactly as in the
            // source rows. Columns added by name only get the default string type, so values such
            // as Level are stored as text.
            DataTable retTable2 = new DataTable();
            retTable2.Columns.Add("FieldID");
            retTable2.Columns.Add("FieldParentID");
            retTable2.Columns.Add("FieldName");
            retTable2.Columns.Add("Level");
            retTable2.Columns.Add("FIeldCode");
            retTable2.Columns.Add("wFieldID");
            retTable2.Columns.Add("DSM_ID");
            // Copies the rows one by one, in the same order as the columns defined above. Any
            // other columns from the procedure are dropped.
            foreach (DataRow row in retTable.Rows)
            {
                retTable2.Rows.Add(new object[]
                                       {
                                           row["FieldID"], row["FieldParentID"], row["FieldName"], row["Level"],
                                           row["FIeldCode"], row["wFieldID"], row["DSM_ID"]
                                       });
            }
            DataView dv = retTable2.DefaultView;
            // Keeps only rows whose Level is above 2. The filtered view becomes a new table, and
            // that is what the method returns.
            dv.RowFilter = string.Format(@"Level > 2");
            retTable2 = dv.ToTable();
            return retTable2;
        }
        /// <summary>
        /// Gets the poses tree.
        /// </summary>
        /// <param name="posLevelLevel">The pos level level.</param>
        /// <returns></returns>
        public static DataTable GetPosesTree(out int posLevelLevel)
        {
            DataTable retTable = null;
            // Same structure as GetWarehouseTree: the out level defaults to 7, six named columns
            // are copied, and only rows with Level above 2 are kept.
            DataSet dsTable = IsLDB ?
                DataAccessLayer.ExecuteStoredProcedure("spDW_GetCustomersTree_LDB") :
                DataAccessLayer.ExecuteStoredProcedure("spDW_GetCustomersTree");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            if (dsTable != null && dsTable.Tables.Count > 1)
            {
                posLevelLevel = (int)dsTable.Tables[1].Rows[0][0];
            }
            else
            {
                posLevelLevel = 7;
            }
           
            // The untyped column layout fixes both the names and the order of the values copied
            // from each procedure row.
            DataTable retTable2 = new DataTable();
            retTable2.Columns.Add("GeographyID");
            retTable2.Columns.Add("ParentID");
            retTable2.Columns.Add("GeographyCode");
            retTable2.Columns.Add("GeographyName");
            retTable2.Columns.Add("Level");
            retTable2.Columns.Add("GeographyOldId");
            foreach (DataRow row in retTable.Rows)
            {
                retTable2.Rows.Add(new object[]
                                       {
                                           row["GeographyID"], row["ParentID"], row["GeographyCode"], row["GeographyName"],
                                           row["Level"], row["GeographyOldId"]
                                       });
            }
            // Filtering happens after the copy, so the returned rows come only from the rebuilt
            // six-column table.
            DataView dv = retTable2.DefaultView;
            dv.RowFilter = string.Format(@"Level > 2");
            retTable2 = dv.ToTable();
            return retTable2;
        }
        /// <summary>
        /// Gets the models tree.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetModelsTree()
        {
            DataTable retTable = null;
            // Has no _LDB variant: the same Pos procedure runs whatever IsLDB says.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetGroupsWithModels");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }

        #endregion Get trees

        #region Get lists

        /// <summary>
        /// Gets the brand list.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetBrandList()
        {
            DataTable retTable = null;
            // Like the other list methods, returns the first result table as is, or null when
            // there is none.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetBrands");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }

        /// <summary>
        /// Get list of pos status (POSStatus)
        /// </summary>
        public static DataTable GetStatusesList()
        {
            DataTable retTable = null;
            // Has no parameters and no LDB switch; the table is returned without changes.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetListOfStatuses");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }
        /// <summary>
        /// Gets the technical conditions list.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetTechnicalConditionsList()
        {
            DataTable retTable = null;
            // Returns the procedure's first table unchanged.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetTechnicalConditions");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }
        /// <summary>
        /// Gets the distr types list.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetDistrTypesList()
        {
            DataTable retTable = null;
            // The returned list comes from the Pos.spDW_GetWorkSchemas procedure.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWorkSchemas");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }
        /// <summary>
        /// Gets the manufacturers list.
        /// </summary>
        /// <returns></returns>
        public static DataTable GetManufacturersList()
        {
            DataTable retTable = null;
            // Returns the procedure's first table unchanged, or null when there is none.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetListOfManufactures");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            return retTable;
        }
        /// <summary>
        /// Get list of projects (Project)
        /// </summary>
        public static DataTable GetProjectsList()
        {
            DataTable retTable = null;
            // After this call the table is changed in place: a null project is replaced, an empty
            // one is set to spaces, and an Id column is added.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetProjects");

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                retTable = dsTable.Tables[0];
            }

            // Tracks whether an existing row already got INDEFINITE_PROJECT, so the row is not
            // added a second time below.
            var isLodedDefProj = false;

            // Only the first DBNull in column 0 is replaced, because the loop breaks after one
            // match.
            foreach (DataRow row in retTable.Rows)
            {
                if (row[0] == DBNull.Value)
                {
                    row[0] = INDEFINITE_PROJECT;
                    isLodedDefProj = true;
                    break;
                }
            }
            // Runs after the first loop, so a row just set to INDEFINITE_PROJECT is no longer
            // null. Only the first remaining null or empty Project row is changed, and the new
            // value goes into column 0.
            foreach (DataRow row in retTable.Rows)
            {
                if (String.IsNullOrEmpty(row.Field<String>("Project")))
                {
                    row[0] = EMPTY_PROJECT;
                    break;
                }
            }
            // The appended row sets only the first column. Other columns stay DBNull.
            if (!isLodedDefProj)
                retTable.Rows.Add(new object[] { INDEFINITE_PROJECT });

            // The Id column is added after the optional append, so the appended row also gets an
            // Id.
            retTable.Columns.Add("Id", typeof(System.Int32));

            // Ids are row positions. For example, three fetched rows with no null project, plus
            // the appended row, get Ids 0, 1, 2 and 3, and the appended row has Id 3.
            for (int i = 0; i < retTable.Rows.Count; i++)
                retTable.Rows[i]["Id"] = i;

            return retTable;
        }
        #endregion Get lists

        #region Main data

        /// <summary>
        /// Gets the main report data.
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public static DataTable GetMainReportData(ReportInfo settings)
        {
            DataTable retTable = null;

            // An empty id list becomes DBNull instead of XML. The same holds for POS, contract
            // status and warehouse ids below.
            object objStaffs = DBNull.Value;
            if (settings.StaffingsIds.Count > 0)
            {
                objStaffs = XmlHelper.GetXmlDescription(settings.StaffingsIds);
            }

            object objPOSes = DBNull.Value;
            if (settings.PosIds.Count > 0)
            {
                objPOSes = XmlHelper.GetXmlDescription(settings.PosIds);
            }

            object objContractStatus = DBNull.Value;
            if (settings.ContractStatusIds.Count > 0)
            {
                objContractStatus = XmlHelper.GetXmlDescription(settings.ContractStatusIds);
            }

            object objWarehouses = DBNull.Value;
            if (settings.WarehousesIds.Count > 0)
            {
                objWarehouses = XmlHelper.GetXmlDescription(settings.WarehousesIds);
            }

            // Dates
            object objProductFromDate = DBNull.Value;
            // DateTime.MinValue means the date is unset and is sent as DBNull. The production and
            // repair dates compare and send only the date part, so any time of day is dropped.
            if (settings.ProductionDates.From.Date != DateTime.MinValue)
            {
                objProductFromDate = settings.ProductionDates.From.Date;
            }

            object objProductToDate = DBNull.Value;
            if (settings.ProductionDates.To.Date != DateTime.MinValue)
            {
                objProductToDate = settings.ProductionDates.To.Date;
            }

            object objRepairFromDate = DBNull.Value;
            if (settings.RepairDates.From.Date != DateTime.MinValue)
            {
                objRepairFromDate = settings.RepairDates.From.Date;
            }

            object objRepairToDate = DBNull.Value;
            if (settings.RepairDates.To.Date != DateTime.MinValue)
            {
                objRepairToDate = settings.RepairDates.To.Date;
            }

            // From here on, the dates are compared and sent with their time part.
            object objInvoicFromDate = DBNull.Value;
            if (settings.InvoiceDates.From != DateTime.MinValue)
            {
                objInvoicFromDate = settings.InvoiceDates.From;
            }

            object objInvoicToDate = DBNull.Value;
            if (settings.InvoiceDates.To != DateTime.MinValue)
            {
                objInvoicToDate = settings.InvoiceDates.To;
            }

            object objResFromDate = DBNull.Value;
            if (settings.ReservationDates.From != DateTime.MinValue)
            {
                objResFromDate = settings.ReservationDates.From;
            }

            object objResToDate = DBNull.Value;
            if (settings.ReservationDates.To != DateTime.MinValue)
            {
                objResToDate = settings.ReservationDates.To;
            }

            object objContrFromDate = DBNull.Value;
            if (settings.ContractDates.From != DateTime.MinValue)
            {
                objContrFromDate = settings.ContractDates.From;
            }

            object objContrToDate = DBNull.Value;
            if (settings.ContractDates.To != DateTime.MinValue)
            {
                objContrToDate = settings.ContractDates.To;
            }

            object objSystFromDate = DBNull.Value;
            if (settings.InstalationDates.From != DateTime.MinValue)
            {
                objSystFromDate = settings.InstalationDates.From;
            }

            object objSystToDate = DBNull.Value;
            if (settings.InstalationDates.To != DateTime.MinValue)
            {
                objSystToDate = settings.InstalationDates.To;
            }

            object objReturnSystFromDate = DBNull.Value;
            if (settings.ReturningDates.From != DateTime.MinValue)
            {
                objReturnSystFromDate = settings.ReturningDates.From;
            }

            object objReturnSystToDate = DBNull.Value;
            if (settings.ReturningDates.To != DateTime.MinValue)
            {
                objReturnSystToDate = settings.ReturningDates.To;
            }

            // Only the report start date can be DBNull. The report end date is passed below
            // without any check.
            object objReportDateFrom = DBNull.Value;
            if (settings.ReportDates.From != DateTime.MinValue)
            {
                objReportDateFrom = settings.ReportDates.From;
            }
            
            // Besides the parameter list, the call also passes int.MaxValue. JustForDateEnd is the
            // inverse of DoShowTransitions. Model, brand, manufacturer, technical condition and
            // order status ids are always sent as XmlHelper output, even when their lists are
            // empty.
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure
                (
                    IsLDB ? "Pos.spDW_GetWarehouseOrders_LDB" : "Pos.spDW_GetWarehouseOrders_New",
                    int.MaxValue,

                        new SqlParameter("DateStart", objReportDateFrom),
                        new SqlParameter("DateEnd", settings.ReportDates.To),
                        new SqlParameter("JustForDateEnd", !settings.DoShowTransitions),
                        new SqlParameter("Staff", objStaffs),
                        new SqlParameter("Customer", objPOSes),
                        new SqlParameter("Warehouse", objWarehouses),

                        new SqlParameter("Model", XmlHelper.GetXmlDescription(settings.ModelsIds)),
                        new SqlParameter("Brand", XmlHelper.GetXmlDescription(settings.BrandsIds)),
                        new SqlParameter("Manufacturer", XmlHelper.GetXmlDescription(settings.ManufacturersIds)),
                        new SqlParameter("TechCondition", XmlHelper.GetXmlDescription(settings.TechConditionIds)),
                        new SqlParameter("ContractStatus", objContractStatus),
                        new SqlParameter("OrderStatus", XmlHelper.GetXmlDescription(settings.OrderStatusIds)),

                        new SqlParameter("DateProductionFrom", objProductFromDate),
                        new SqlParameter("DateProductionTo", objProductToDate),
                        new SqlParameter("RecoveryDateFrom", objRepairFromDate),
                        new SqlParameter("RecoveryDateTo", objRepairToDate),
                        new SqlParameter("DateInvoiceFrom", objInvoicFromDate),
                        new SqlParameter("DateInvoiceTo", objInvoicToDate),
                        new SqlParameter("ReservationDateFrom", objResFromDate),
                        new SqlParameter("ReservationDateTo", objResToDate),
                        new SqlParameter("ContractDateFrom", objContrFromDate),
                        new SqlParameter("ContractDateTo", objContrToDate),
                        new SqlParameter("SystemDateFrom", objSystFromDate),
                        new SqlParameter("SystemDateTo", objSystToDate),
                        new SqlParameter("ReturnSystemDateFrom", objReturnSystFromDate),
                        new SqlParameter("ReturnSystemDateTo", objReturnSystToDate),

                        new SqlParameter("IsExportMode", settings.IsExportMode)
                );

            // Unlike the tree and list methods, this only checks the DataSet for null and then
            // reads Tables[0] directly.
            if (dsTable != null)
            {
                retTable = dsTable.Tables[0];
            }
            
            return retTable;
        }

        /// <summary>
        /// Returns the server session id of the connection that DataAccessLayer uses for this
        /// query. ExportToFie puts it into the name of the temporary table.
        /// </summary>
        public static object GetSPID()
        {
            return DataAccessLayer.ExecuteScalarQuery("SELECT @@SPID");
        }

        /// <summary>
        /// Fills an existing workbook at path and writes it back to the same path. The file must
        /// already exist and must contain a sheet named EquipmentAccaunting.
        /// </summary>
        public static void ExportToFie(string path)
        {
            // Reads the listed columns from the global temporary table ##final followed by the
            // session id, for example ##final57 when GetSPID returns 57. The column order here
            // sets the order of the sheet columns.
            DataTable dt = DataAccessLayer.ExecuteQuery(
                string.Format(
                @" SELECT 
Invent_No
,SystemDateSetup
,SystemDateReturn
,MoveToWHDate
,RM_name
,TRO_CurrentDistributor
,TRO_CurrentWarehouse
,TRO_CurrentWarehouseLocation
,Ol_id
,WH_CodeTo
,ZKPOIPN
,OLName
,OLTradingName
,OLDeliveryAddress
,ADDRESS
,OlContractNo
,StartDate
,FactDateSetup
,FactDateReturn
,FirstInstallDate
,POSGroup_Name
,POSType_Name
,POSBrand_Name
,Serial_No
,TechnicalCondition
,YearProduction
,POSType
,DoorsQty
,Manufacturer
,ArrivalDate
,RecoveryDate
,InitialCost
,ResponsibleM3
,Supervisor_name
,MerchName
,Merch_ChanelType
,OLGroup_name2
,CharacterOfSalesName
,Project
,Comment
,LastDateOfConfirmation
,LastDateOfTechStatus
,TopCitiesName
,OLSubTypeName
,VolumeCategoryName
,ScanWOrderNo
,Ret_ScanWOrderNo
,TRO_WorkSchema
,TRO_DistrSAPCode
,SAP_ID
,POS_ID
,YearOfLost
,OLCode
,OnRoute
,OlContractId
,EndDate
,ContractStatus
,WOStatus
,Ret_WOStatus
,WOrderNo
,Ret_WOrderNo
,OLGroup_name
,OLtype_name
,OLStatus
,OLSettlement
,OLPopulation
,OLDistrict_name
,OLCntArea_name
,OLCity_name
,OLCityArea_name
,DSM_Name
,MOL_ID
,ReservationDate
,CanUse
,CollateralValue
,TRO_CurrentTerritory
,TRO_CurrentRegion
,TRO_CurrentCustLocation
,TRO_CurrentCustomer
,OlTerritory_Name
,Territory_Name_To
,OLRegion_name
,OLRegion_name_To
,Distr_name
,Distr_name_To
,Distr_SAP
,Distr_SAP_To
,WorkSchema
,WorkSchema_To
,BranchTerritory
,BranchTerritory_To
,Cust_name
,Cust_Name_To
,WH_CodeFrom
,WarehouseName
,WarehouseNameTo
,WarehouseTerritory
,WarehouseTerritoryTo
,DisposalDate
,LastDateOfInventory
,GroupName
,CommentToAgreement
,TULIP
,isLinkDeal
FROM ##final{0};", GetSPID())).Tables[0];
            DataColumnCollection columns = dt.Columns;
            DataRowCollection rows = dt.Rows;

            // The workbook is loaded completely and the read stream is closed before the same file
            // is reopened for writing.
            XSSFWorkbook workBook;
            using (var file = new System.IO.FileStream(path, System.IO.FileMode.Open, System.IO.FileAccess.Read))
            {
                workBook = new XSSFWorkbook(file);
            }
            // The sheet name must match exactly. Row 0 is never touched, so the template's header
            // stays as it is.
            ISheet sheet = workBook.GetSheet("EquipmentAccaunting");
            int columnsCount = columns.Count;
            int rowsCount = rows.Count;
            for (int i = 0; i < rowsCount; i++)
            {
                // Data row i goes to sheet row i + 1. Existing template rows are reused, and
                // missing rows are created.
                IRow row = sheet.GetRow(i + 1) ?? sheet.CreateRow(i + 1);
                object[] itemArray = rows[i].ItemArray;
                for (int j = 0; j < columnsCount; j++)
                {
                    // The first pass makes sure a cell exists for every column and sets its type
                    // from the column's .NET type name.
                    ICell cell = row.GetCell(j) ?? row.CreateCell(j);
                    // Boolean columns become boolean cells, the listed date and numeric types
                    // become numeric cells, and everything else becomes a string cell.
                    switch (dt.Columns[j].DataType.FullName)
                    {
                        case "System.Boolean":
                            cell.SetCellType(CellType.Boolean);
                            break;
                        case "System.DateTime":
                        case "System.Int16":
                        case "System.Int32":
                        case "System.Int64":
                        case "System.Double":
                        case "System.Float":
                        case "System.UInt16":
                        case "System.UInt32":
                        case "System.UInt64":
                            cell.SetCellType(CellType.Numeric);
                            break;
                        default:
                            cell.SetCellType(CellType.String);
                            break;
                    }
                }
                // The second pass reads the cells created above, so every GetCell here returns a
                // cell.
                for (int j = 0; j < columnsCount; j++)
                {
                    ICell cell = row.GetCell(j);
                    // Every row copies its styles from sheet row 1, which is also where the first
                    // data row goes. That row must already have a cell at each column index.
                    cell.CellStyle = sheet.GetRow(1).GetCell(j).CellStyle;
                    object objCell = itemArray[j];
                    // A DBNull value leaves the cell with its type and style but sets no value.
                    if (!(objCell is DBNull))
                    {
                        switch (dt.Columns[j].DataType.FullName)
                        {
                            case "System.Boolean":
                                cell.SetCellValue((bool) objCell);
                                break;
                            case "System.DateTime":
                                cell.SetCellValue((DateTime) objCell);
                                break;
                            // Numeric columns also land here, so their values are written as
                            // ToString text.
                            default:
                                cell.SetCellValue(objCell.ToString());
                                break;
                        }
                    }
                }
            }
            // FileMode.Create truncates the template file and replaces it with the filled
            // workbook.
            using (var file = new System.IO.FileStream(path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                workBook.Write(file);
            }
        }

        #endregion Main data
    }

}
