/*
 * Runs the stored procedures behind an equipment report's filter trees, lookup lists and main data
 * grid, all through DataAccessLayer.ExecuteStoredProcedure. Several methods call an "_LDB"
 * procedure instead when IsLDB is true, and most return the first table of the DataSet, or null
 * when no table comes back. Tree loaders with an out parameter read a level number from the second
 * result table or fall back to a fixed default, and the warehouse, customer and staff trees drop
 * low Level rows through a DataView filter. GetProjectsList puts marker strings into the project
 * list, and GetMainReportData turns those same markers back into procedure values, so both rely on
 * the shared INDEFINITE_PROJECT and EMPTY_PROJECT constants.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;


namespace SyraRix.Reports.EquipmentAccounting
{
    /// <summary>
    /// Stateless static helper: apart from two constants, every call goes straight to the data
    /// layer and builds a fresh DataTable.
    /// </summary>
    static class DataProvider
    {
        #region [ -- Public Properties -- ]
        /// <summary>
        /// Reads the data layer's flag on every access rather than caching it, so each method picks
        /// the procedure variant that matches the layer's current setting.
        /// </summary>
        public static bool IsLDB
        {
            get { return DataAccessLayer.IsLDB; }
        }

        #endregion




        #region [ -- SPs -- ]

        /// <summary>
        /// Sends the requested level range to the territory tree procedure and returns its first
        /// result table unchanged, or null when the DataSet is null or has no tables.
        /// </summary>
        public static DataTable GetTerritoryTree(int levelFrom, int levelTo)
        {
            DataTable resultTable = null;

            // The LDB variant takes the same LevelFrom and LevelTo parameters, so only the
            // procedure name changes between the two modes.
            string tempSPName = (IsLDB) ? "spDW_GetTerritoryTree_LDB" : "spDW_GetTerritoryTree";

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure(tempSPName,
                                                new SqlParameter[]{   new SqlParameter("LevelFrom", levelFrom)
                                                                    , new SqlParameter("LevelTo", levelTo)
                                                                  }
                                                );
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }



        /// <summary>
        /// Returns the distributor tree from the first result table and always assigns distrLevel,
        /// so callers can read it even when the table is null.
        /// </summary>
        public static DataTable GetDistributorsTree(out int distrLevel)
        {
            DataTable resultTable = null;

            DataSet dsTable = (IsLDB)
                                ? DataAccessLayer.ExecuteStoredProcedure("spDW_GetDistributorsTree_LDB", new SqlParameter[]{})
                                : DataAccessLayer.ExecuteStoredProcedure("spDW_GetDistributorsTree", new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            // A second result set carries the level value in its first row and column, read by
            // unboxing it as int; without that table the level falls back to 4.
            if (dsTable != null && dsTable.Tables.Count > 1)
            {
                distrLevel = (int)dsTable.Tables[1].Rows[0][0];
            }
            else
            {
                distrLevel = 4; //by default
            }

            return resultTable;
        }


        /// <summary>
        /// In non-LDB mode the staff tree comes from a history procedure, and in both modes the
        /// tree is taken as of the given Date parameter.
        /// </summary>
        public static DataTable GetStaffingTree(DateTime date)
        {
            DataTable resultTable = null;

            string tempSPName = (IsLDB) ? "spDW_GetStaffTree_LDB" : "spDW_GetHistoryStaff"; 
            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure(tempSPName, new SqlParameter[] { new SqlParameter("Date", date) });                                               
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            // WORKAROUND: remove uneeded levels
            DataView dv = resultTable.DefaultView;
            // Keeps only rows whose Level is above 0, so a row at Level 0 or below is dropped; for
            // levels 0, 1, 2 only 1 and 2 remain.
            dv.RowFilter = "Level > 0";
            // ToTable copies just the rows that pass the filter into a new table, so the caller
            // gets a table that is detached from the procedure's DataSet.
            resultTable = dv.ToTable();

            return resultTable;
        }




        /// <summary>
        /// Loads the warehouse location tree, copies seven known columns into a new table and
        /// removes the top levels before returning it.
        /// </summary>
        public static DataTable GetWarehouseTree(out int warehouseLevel)
        {
            DataTable resultTable = null;

            DataSet dsTable = (IsLDB)
                                ? DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehouseLocationTree_LDB", new SqlParameter[] { })
                                : DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehouseLocationTree", new SqlParameter[] { });

            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            // The level comes from the first cell of the second result table when that table
            // exists, and defaults to 7 otherwise.
            if (dsTable != null && dsTable.Tables.Count > 1)
            {
                warehouseLevel = (int)dsTable.Tables[1].Rows[0][0];
            }
            else
            {
                warehouseLevel = 7; //by default
            }

            // The copy keeps only the seven columns listed here, dropping any other columns the
            // procedure returns; columns added by name alone get DataColumn's default type.
            var symple = new DataTable();
            symple.Columns.Add("FieldID");
            symple.Columns.Add("FieldParentID");
            symple.Columns.Add("FieldName");
            symple.Columns.Add("Level");
            // The column name is spelled "FIeldCode" both here and in the row lookup below, so the
            // two must change together.
            symple.Columns.Add("FIeldCode");
            symple.Columns.Add("wFieldID");
            symple.Columns.Add("DSM_ID");

            //filtering levels
            foreach (System.Data.DataRow rw in resultTable.Rows)
            {
                // Values are passed in the same order as the Columns.Add calls above; reordering
                // either list would put values into the wrong columns.
                symple.Rows.Add(
                    rw["FieldID"],
                    rw["FieldParentID"],
                    rw["FieldName"],
                    rw["Level"],
                    rw["FIeldCode"],
                    rw["wFieldID"],
                    rw["DSM_ID"]
                    );  
            }

            // WORKAROUND: remove uneeded levels
            DataView dv = symple.DefaultView;
            // Keeps rows with Level above 2, so levels 1 and 2 are removed and a tree with levels
            // 1 to 5 comes back with only 3, 4 and 5.
            dv.RowFilter = string.Format(  "Level > {0}"      //level of warehouse state itself
                                            , 2);
            // Replaces the copied table with the filtered one, so the returned table holds only
            // the rows at level 3 and deeper.
            symple = dv.ToTable();


            
                                               
            return symple;
        }




        /// <summary>
        /// Loads the customer tree, reads its level like the warehouse tree does with the same
        /// default of 7, then narrows and filters it in the same way.
        /// </summary>
        public static DataTable GetPosesTree(out int posLevelLevel)
        {
            DataTable resultTable = null;

            DataSet dsTable = (IsLDB)
                                        ?DataAccessLayer.ExecuteStoredProcedure("spDW_GetCustomersTree_LDB", new SqlParameter[] {})
                                        :DataAccessLayer.ExecuteStoredProcedure("spDW_GetCustomersTree", new SqlParameter[] {});
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            if (dsTable != null && dsTable.Tables.Count > 1)
            {
                posLevelLevel = (int)dsTable.Tables[1].Rows[0][0];
            }
            else
            {
                posLevelLevel = 7; //by default
            }




            //filtering levels
            var symple = new DataTable();
            // Six columns are copied here; the argument order in Rows.Add below must match this
            // order.
            symple.Columns.Add("GeographyID");
            symple.Columns.Add("ParentID");
            symple.Columns.Add("GeographyCode");
            symple.Columns.Add("GeographyName");
            symple.Columns.Add("Level");
            symple.Columns.Add("GeographyOldId");

            foreach (System.Data.DataRow rw in resultTable.Rows)
            {
                symple.Rows.Add(
                    rw["GeographyID"],
                    rw["ParentID"],
                    rw["GeographyCode"],
                    rw["GeographyName"],
                    rw["Level"],
                    rw["GeographyOldId"]
                );

            }

            // WORKAROUND: remove uneeded levels
            DataView dv = symple.DefaultView;
            // Same cut as the warehouse tree: rows at Level 1 and 2 are removed, so only level 3
            // and deeper reach the caller.
            dv.RowFilter = string.Format("Level > {0}"
                                            , 2);
            symple = dv.ToTable();
                                               
            
            
            
            return symple;
        }






        /// <summary>
        /// Loads equipment groups with their models from a single procedure; no LDB variant exists,
        /// so IsLDB has no effect here.
        /// </summary>
        public static DataTable GetModelsTree()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetGroupsWithModels",
                                                new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }



        /// <summary>
        /// Loads the brand list; like the other lookups below, it returns the first table or null
        /// and passes no parameters.
        /// </summary>
        public static DataTable GetBrandList()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetBrands",
                                                new SqlParameter[] {});
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Loads the list of statuses with the same first-table-or-null pattern.
        /// </summary>
        public static DataTable GetStatusesList()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetListOfStatuses",
                                                new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Loads the technical condition list with the same first-table-or-null pattern.
        /// </summary>
        public static DataTable GetTechnicalConditionsList()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetTechnicalConditions",
                                                new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Returns the work schema list through the same first-table-or-null pattern.
        /// </summary>
        public static DataTable GetDistrTypesList()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWorkSchemas",
                                                new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Loads the manufacturer list with the same first-table-or-null pattern.
        /// </summary>
        public static DataTable GetManufacturersList()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetListOfManufactures"
                                     , new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Display text for projects with no value; GetMainReportData replaces it with "-1" before
        /// the list goes to the procedure.
        /// </summary>
        private const string INDEFINITE_PROJECT = "Неопределенный";
        /// <summary>
        /// A whitespace-only marker for a project whose name is empty; GetMainReportData removes
        /// it, so the selection is sent as an empty segment.
        /// </summary>
        private const string EMPTY_PROJECT = "    ";
        /// <summary>
        /// Loads projects, renames the first null project to INDEFINITE_PROJECT and the first empty
        /// one to EMPTY_PROJECT, makes sure an INDEFINITE_PROJECT row exists, and numbers the rows
        /// in a new Id column.
        /// </summary>
        public static DataTable GetProjectsList()
        {
            DataTable resultTable = null;

            DataSet dsTable = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetProjects",
                                                new SqlParameter[] { });
            if (dsTable != null && dsTable.Tables.Count > 0)
            {
                resultTable = dsTable.Tables[0];
            }

            // CLEAN
            bool wasAdded = false;
            // Only the first row whose first column is DBNull is renamed, because of the break;
            // for rows [null, "A", ""] row 0 becomes INDEFINITE_PROJECT and wasAdded turns true.
            foreach (DataRow row in resultTable.Rows)
            {
                if (row[0] == DBNull.Value)
                {
                    row[0] = INDEFINITE_PROJECT;
                    wasAdded = true;
                    break;
                }
            }

            foreach (DataRow row in resultTable.Rows)
            {
                // The check reads the Project column while the write goes to column 0, so the pair
                // lines up only when Project is the first column; a null still left after the
                // first loop also counts as empty here, and in the example above row 2 becomes
                // EMPTY_PROJECT.
                if (string.IsNullOrEmpty(row.Field<string>("Project")))
                {
                    row[0] = EMPTY_PROJECT;
                    break;
                }
            }

            // When no null row was found, an INDEFINITE_PROJECT row is appended at the end, so the
            // list always offers that choice.
            if (!wasAdded)
            {
                resultTable.Rows.Add(INDEFINITE_PROJECT);
            }

            // Ids are given after all renames and appends, as positions 0 to n-1; for three
            // fetched rows plus an appended one the Ids are 0, 1, 2, 3.
            resultTable.Columns.Add("Id", typeof(Int32));
            for (int i = 0; i < resultTable.Rows.Count; i++)
            {
                resultTable.Rows[i]["Id"] = i;
            }

            return resultTable;
        }

        #endregion




        #region [ -- Data loading actions -- ]

        /// <summary>
        /// Turns the report settings into the parameters of the warehouse orders procedure and
        /// returns its first result table.
        /// </summary>
        public static DataTable GetMainReportData(ReportInfo settings)
        {
            DataTable resultTable = null;

            // An empty selection is sent as DBNull rather than as empty XML, so the procedure gets
            // NULL for staff, customers, contract statuses and warehouses; models, brands,
            // manufacturers, technical conditions and order statuses are always sent as XML, even
            // when empty.
            object tempStaffingsIds = DBNull.Value;
            if (settings.StaffingsIds.Count > 0)
            {
                tempStaffingsIds = XmlHelper.GetXmlDescription(settings.StaffingsIds);
            }

            object tempPosIds = DBNull.Value;
            if (settings.PosIds.Count > 0)
            {
                tempPosIds = XmlHelper.GetXmlDescription(settings.PosIds);
            }

            object tempContractStatusIds = DBNull.Value;
            if (settings.ContractStatusIds.Count > 0)
            {
                tempContractStatusIds = XmlHelper.GetXmlDescription(settings.ContractStatusIds);
            }

            object tempWarehousesIds = DBNull.Value;
            if (settings.WarehousesIds.Count > 0)
            {
                tempWarehousesIds = XmlHelper.GetXmlDescription(settings.WarehousesIds);
            }

            // Selected projects are joined with ":" and the markers are mapped back: ["A",
            // INDEFINITE_PROJECT, EMPTY_PROJECT] gives "A:-1:". Replace acts on every match within
            // the joined string.
            string projects = string.Join(":", settings.Projects.ToArray());
            projects = projects.Replace(INDEFINITE_PROJECT, "-1");
            projects = projects.Replace(EMPTY_PROJECT, "");

            // A From or To value equal to DateTime.MinValue means unset and is sent as NULL; the
            // production and repair ranges compare and send only the .Date part, while the other
            // ranges use the full value.
            object tempProductionDatesFrom = DBNull.Value;
            if (settings.ProductionDates.From.Date != DateTime.MinValue)
            {
                tempProductionDatesFrom = settings.ProductionDates.From.Date;
            }

            object tempProductionDatesTo = DBNull.Value;
            if (settings.ProductionDates.To.Date != DateTime.MinValue)
            {
                tempProductionDatesTo = settings.ProductionDates.To.Date;
            }

            object tempRepairDatesFrom = DBNull.Value;
            if (settings.RepairDates.From.Date != DateTime.MinValue)
            {
                tempRepairDatesFrom = settings.RepairDates.From.Date;
            }

            object tempRepairDatesTo = DBNull.Value;
            if (settings.RepairDates.To.Date != DateTime.MinValue)
            {
                tempRepairDatesTo = settings.RepairDates.To.Date;
            }

            object tempInvoiceDateFrom = DBNull.Value;
            if (settings.InvoiceDates.From != DateTime.MinValue)
            {
                tempInvoiceDateFrom = settings.InvoiceDates.From;
            }

            object tempInvoiceDateTo = DBNull.Value;
            if (settings.InvoiceDates.To != DateTime.MinValue)
            {
                tempInvoiceDateTo = settings.InvoiceDates.To;
            }

            object tempReservationDateFrom = DBNull.Value;
            if (settings.ReservationDates.From != DateTime.MinValue)
            {
                tempReservationDateFrom = settings.ReservationDates.From;
            }

            object tempReservationDateTo = DBNull.Value;
            if (settings.ReservationDates.To != DateTime.MinValue)
            {
                tempReservationDateTo = settings.ReservationDates.To;
            }

            object tempContractDateFrom = DBNull.Value;
            if (settings.ContractDates.From != DateTime.MinValue)
            {
                tempContractDateFrom = settings.ContractDates.From;
            }

            object tempContractDateTo = DBNull.Value;
            if (settings.ContractDates.To != DateTime.MinValue)
            {
                tempContractDateTo = settings.ContractDates.To;
            }

            object tempSystemDatesFrom = DBNull.Value;
            if (settings.InstalationDates.From != DateTime.MinValue)
            {
                tempSystemDatesFrom = settings.InstalationDates.From;
            }

            object tempSystemDatesTo = DBNull.Value;
            if (settings.InstalationDates.To != DateTime.MinValue)
            {
                tempSystemDatesTo = settings.InstalationDates.To;
            }

            object tempReturnSystemDatesFrom = DBNull.Value;
            if (settings.ReturningDates.From != DateTime.MinValue)
            {
                tempReturnSystemDatesFrom = settings.ReturningDates.From;
            }

            object tempReturnSystemDatesTo = DBNull.Value;
            if (settings.ReturningDates.To != DateTime.MinValue)
            {
                tempReturnSystemDatesTo = settings.ReturningDates.To;
            }

            // Only the start of the report range can be NULL; DateEnd below always receives
            // settings.ReportDates.To as it is.
            object tempReportDatesFrom = DBNull.Value;
            if (settings.ReportDates.From != DateTime.MinValue)
            {
                tempReportDatesFrom = settings.ReportDates.From;
            }



            // The LDB variant is chosen by name only, and both variants get the same parameter
            // list.
            string tempSPName = (IsLDB) ? "Pos.spDW_GetWarehouseOrders_LDB" : "Pos.spDW_GetWarehouseOrders";

            // JustForDateEnd is the inverse of DoShowTransitions, so the flag is true exactly when
            // transitions are not to be shown.
            var dsTable = DataAccessLayer.ExecuteStoredProcedure(tempSPName, new SqlParameter[]{ new SqlParameter("DateStart", tempReportDatesFrom)
                                                                                              , new SqlParameter("DateEnd", settings.ReportDates.To)
                                                                                              , new SqlParameter("JustForDateEnd", !settings.DoShowTransitions)
                                                                                              , new SqlParameter("Staff", tempStaffingsIds)
                                                                                              , new SqlParameter("Customer", tempPosIds)
                                                                                              , new SqlParameter("Warehouse", tempWarehousesIds)
                                                                                              , new SqlParameter("Model", XmlHelper.GetXmlDescription(settings.ModelsIds))
                                                                                              , new SqlParameter("Brand", XmlHelper.GetXmlDescription(settings.BrandsIds))
                                                                                              , new SqlParameter("Manufacturer", XmlHelper.GetXmlDescription(settings.ManufacturersIds))
                                                                                              , new SqlParameter("TechCondition", XmlHelper.GetXmlDescription(settings.TechConditionIds))
                                                                                              , new SqlParameter("ContractStatus", tempContractStatusIds)
                                                                                              , new SqlParameter("OrderStatus", XmlHelper.GetXmlDescription(settings.OrderStatusIds))
                                                                                              , new SqlParameter("DateProductionFrom", tempProductionDatesFrom)
                                                                                              , new SqlParameter("DateProductionTo", tempProductionDatesTo)
                                                                                              , new SqlParameter("RecoveryDateFrom", tempRepairDatesFrom)
                                                                                              , new SqlParameter("RecoveryDateTo", tempRepairDatesTo)
                                                                                              , new SqlParameter("DateInvoiceFrom", tempInvoiceDateFrom)
                                                                                              , new SqlParameter("DateInvoiceTo", tempInvoiceDateTo)
                                                                                              , new SqlParameter("ReservationDateFrom", tempReservationDateFrom)
                                                                                              , new SqlParameter("ReservationDateTo", tempReservationDateTo)
                                                                                              , new SqlParameter("ContractDateFrom", tempContractDateFrom)
                                                                                              , new SqlParameter("ContractDateTo", tempContractDateTo)
                                                                                              , new SqlParameter("SystemDateFrom", tempSystemDatesFrom)
                                                                                              , new SqlParameter("SystemDateTo", tempSystemDatesTo)
                                                                                              , new SqlParameter("ReturnSystemDateFrom", tempReturnSystemDatesFrom)
                                                                                              , new SqlParameter("ReturnSystemDateTo", tempReturnSystemDatesTo)
                                                                                              , new SqlParameter("Project", projects)
                                                                                              }
                                                );
            // Only a null DataSet is checked for here, so a DataSet that comes back must contain
            // at least one table.
            if (dsTable != null)
            {
                resultTable = dsTable.Tables[0];
            }

            return resultTable;
        }
        #endregion
    }
}
