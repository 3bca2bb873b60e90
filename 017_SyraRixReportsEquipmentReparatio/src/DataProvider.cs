/*
 * Wraps the stored procedure calls behind the equipment repair report. Each method runs one
 * procedure through DataAccessLayer.ExecuteStoredProcedure and takes the first table of the
 * returned DataSet as its data. Tree methods with an out parameter read a level number from the
 * first cell of a second result table. When that table is absent they fall back to a fixed
 * default. Several methods reshape or filter rows through a DataView with a Level filter, which
 * yields a new table. GetMainReportData turns a ReportInfo into the full parameter set of the
 * repair query, sending unset optional filters as DBNull.
 */
using System;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using System.Data;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

namespace SyraRix.Reports.EquipmentReparation
{
    /// <summary>
    /// Has no fields, so calls share no state and can be made in any order.
    /// </summary>
    static class DataProvider
    {
        /// <summary>
        /// Получение таблицы территориальной иерархии
        /// </summary>
        /// <param name="levelFrom">Уровень в иерархии от которого следует вывести информацию</param>
        /// <param name="levelTo">Уровень в иерархии до которого следует вывести информацию</param>
        public static DataTable GetTerritoryTree(int? levelFrom, int? levelTo)
        {
            // Stays null when the procedure returns no DataSet or a DataSet without tables, so
            // callers must handle a null result.
            DataTable resultTable = null;

            // Parameters are passed only when both bounds are set. If either one is null, the
            // procedure runs with no parameters at all, so (3, null) makes the same call as (null,
            // null).
            DataSet ds = levelFrom != null && levelTo != null
                ? DataAccessLayer.ExecuteStoredProcedure("spDW_GetTerritoryTree",
                                                         new SqlParameter("LevelFrom", levelFrom.Value),
                                                         new SqlParameter("LevelTo", levelTo.Value))
                : DataAccessLayer.ExecuteStoredProcedure("spDW_GetTerritoryTree");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Получение перечня Дистрибьюторов/Гипермаркетов
        /// </summary>
        public static DataTable GetDistributorsTree(out int distrLevel)
        {
            DataTable resultTable = null;

            // The first result table is the distributor list. A second table, when present, only
            // supplies the level value.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_GetDistributorsTree");
            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }
            if (ds != null && ds.Tables.Count > 1)
            {
                // Reads the first column of the first row, and the cast needs that cell to hold a
                // boxed int. A second table with no rows makes this line throw.
                distrLevel = (int)ds.Tables[1].Rows[0][0];
            }
            else
            {
                // Default level used when the procedure returns a single table.
                distrLevel = 4;
            }
            return resultTable;
        }


        /// <summary>
        /// Получение иерархии штатной структуры
        /// </summary>
        /// <param name="date">Дата в интервале дат для которых следует вывести информацию истории изменения Штатной структуры</param>
        public static DataTable GetStaffingTree(DateTime date)
        {
            DataTable resultTable = null;

            // The date is passed as given, time part included.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_GetHistoryStaff", new SqlParameter("Date", date));
            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            // RowFilter only hides rows in the view, and ToTable copies the visible rows into a
            // new table. The returned table therefore lacks rows with Level 0 or lower, while the
            // procedure's own table is left as read.
            DataView view = resultTable.DefaultView;
            view.RowFilter = "Level > 0";
            resultTable = view.ToTable();

            return resultTable;
        }

        /// <summary>
        /// Получение перечня складов
        /// </summary>
        public static DataTable GetWarehouseList()
        {
            DataTable resultTable = null;

            // Returns the procedure's first table unchanged, with no filtering or reshaping.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehousesTree");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Получение иерархии местоположения складов
        /// </summary>
        public static DataTable GetWarehouseTree(out int warehouseLevel)
        {
            DataTable resultTable = null;

            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehouseLocationTree");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }
            if (ds != null && ds.Tables.Count > 1)
            {
                // Same level-reading rule as in GetDistributorsTree: first cell of the second
                // table, cast to int.
                warehouseLevel = (int)ds.Tables[1].Rows[0][0];
            }
            else
            {
                // Default level used when no second table is returned.
                warehouseLevel = 7;
            }

            // A new table holding only these seven columns. Columns added by name alone get the
            // string type, so every copied value is stored as text.
            DataTable distrTable = new DataTable();
            distrTable.Columns.Add("FieldID");
            distrTable.Columns.Add("FieldParentID");
            distrTable.Columns.Add("FieldName");
            distrTable.Columns.Add("Level");
            distrTable.Columns.Add("FIeldCode");
            distrTable.Columns.Add("wFieldID");
            distrTable.Columns.Add("DSM_ID");

            // Values are added positionally and must follow the column order declared above. A
            // source table lacking any named column makes the row lookup throw.
            foreach (DataRow row in resultTable.Rows)
            {
                distrTable.Rows.Add(row["FieldID"], row["FieldParentID"], row["FieldName"], row["Level"], row["FIeldCode"], row["wFieldID"], row["DSM_ID"]);
            }

            // Only rows passing the Level > 2 filter reach the caller, as a new table. The full
            // copy built above is discarded.
            DataView view = distrTable.DefaultView;
            view.RowFilter = "Level > 2";
            distrTable = view.ToTable();

            return distrTable;
        }

        /// <summary>
        /// Получение иерархии ПОС - сервисных центров со службами авторизации
        /// </summary>
        public static DataTable GetPosesTree(out int posLevelLevel)
        {
            DataTable resultTable = null;

            // Reads the customer tree procedure, then keeps six of its columns and filters them
            // like GetWarehouseTree does.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_GetCustomersTree");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }
            if (ds != null && ds.Tables.Count > 1)
            {
                posLevelLevel = (int)ds.Tables[1].Rows[0][0];
            }
            else
            {
                // Default level used when no second table is returned.
                posLevelLevel = 7;
            }

            // Column order here (ID, parent, code, name, level, old id) must match the value order
            // in the Rows.Add call below.
            DataTable posTable = new DataTable();
            posTable.Columns.Add("GeographyID");
            posTable.Columns.Add("ParentID");
            posTable.Columns.Add("GeographyCode");
            posTable.Columns.Add("GeographyName");
            posTable.Columns.Add("Level");
            posTable.Columns.Add("GeographyOldId");

            foreach (DataRow row in resultTable.Rows)
            {
                posTable.Rows.Add(row["GeographyID"], row["ParentID"], row["GeographyCode"], row["GeographyName"], row["Level"], row["GeographyOldId"]);
            }

            // Filters the copied rows to Level > 2 and returns them as a new table.
            DataView view = posTable.DefaultView;
            view.RowFilter = "Level > 2";
            posTable = view.ToTable();

            return posTable;
        }

        /// <summary>
        /// Получение иерархии сервисных центров
        /// </summary>
        /// <param name="posSCLevel">Уровень ПОС-СЦ</param> 
        public static DataTable GetServiceCentersTree(out int posSCLevel)
        {
            DataTable resultTable = null;

            // The level range is fixed at 7 through 8 here rather than taken from the caller. This
            // differs from GetTerritoryTree, where the bounds are optional arguments.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetServiceCentresTree",
                                                                new SqlParameter("LevelFrom", 7),
                                                                new SqlParameter("LevelTo", 8));

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }
            if (ds != null && ds.Tables.Count > 1)
            {
                posSCLevel = (int)ds.Tables[1].Rows[0][0];
            }
            else
            {
                // Default level used when no second table is returned.
                posSCLevel = 8;
            }

            return resultTable;
        }

        /// <summary>
        /// Получение перечня моделей
        /// </summary>
        public static DataTable GetModelsTree()
        {
            DataTable resultTable = null;

            // Runs with no parameters, so the full group and model list comes back.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetGroupsWithModels");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Получение перечня брендов
        /// </summary>
        public static DataTable GetBrandList()
        {
            DataTable resultTable = null;

            // Runs with no parameters and returns the brand list as the procedure shapes it.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetBrands");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Получение перечня статусов заявок о ремонте
        /// </summary>
        public static DataTable GetApplicationStatusesList()
        {
            DataTable resultTable = null;

            // The repair status list comes back unfiltered.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetRepairStatuses");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Получение перечня типов дистрибьюторов
        /// </summary>
        public static DataTable GetDistrTypesList()
        {
            DataTable resultTable = null;

            // Despite the summary, the data comes from the work schema procedure.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWorkSchemas");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }


        /// <summary>
        /// Получение списка производителей
        /// </summary>
        public static DataTable GetManufacturersList()
        {
            DataTable resultTable = null;
            // Returns null when the procedure yields no tables.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetListOfManufactures");

            if (ds != null && ds.Tables.Count > 0)
            {
                resultTable = ds.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Получение основных данных по отчету о стоимости проведения ремонтов
        /// </summary>
        public static DataTable GetMainReportData(ReportInfo settings)
        {
            DataTable resultTable = null;

            // POS and warehouse filters are optional: an empty id list is sent as DBNull instead
            // of an XML list. The other id lists in the call below are serialised even when empty.
            object posParam = DBNull.Value;
            object warehouseParam = DBNull.Value;
            if (settings.PosIds.Count > 0)
            {
                posParam = XmlHelper.GetXmlDescription(settings.PosIds);
            }
            if (settings.WarehousesIds.Count > 0)
            {
                warehouseParam = XmlHelper.GetXmlDescription(settings.WarehousesIds);
            }

            // Each optional filter starts as DBNull and is replaced only when set, so the
            // procedure gets SQL NULL for every unset value.
            object dateProductionFrom = DBNull.Value;
            object dateProductionTo = DBNull.Value;
            object recoveryDateFrom = DBNull.Value;
            object recoveryDateTo = DBNull.Value;
            object isRepeated = DBNull.Value;
            object isDiagnostic = DBNull.Value;
            object isFalseAlarm = DBNull.Value;

            // DateTime.MinValue marks an unset date. A From date left at its default sends NULL,
            // while a set date such as 15 March 14:30 is sent as 15 March 00:00 because of .Date.
            if (settings.ProductionDates.From.Date != DateTime.MinValue)
            {
                dateProductionFrom = settings.ProductionDates.From.Date;
            }
            if (settings.ProductionDates.To.Date != DateTime.MinValue)
            {
                dateProductionTo = settings.ProductionDates.To.Date;
            }
            if (settings.RepairDates.From.Date != DateTime.MinValue)
            {
                recoveryDateFrom = settings.RepairDates.From.Date;
            }
            if (settings.RepairDates.To.Date != DateTime.MinValue)
            {
                recoveryDateTo = settings.RepairDates.To.Date;
            }
            // Each of these three flags is sent only when true. A false flag becomes NULL, not 0.
            if (settings.ShowRepeatedApp)
            {
                isRepeated = settings.ShowRepeatedApp;
            }
            if (settings.ShowUninstalationApp)
            {
                isDiagnostic = settings.ShowUninstalationApp;
            }
            if (settings.ShowMiscallApp)
            {
                isFalseAlarm = settings.ShowMiscallApp;
            }

            // Report dates are sent in every case, cut to the date. The four detail flags are sent
            // as plain booleans, so false is passed as false here, unlike the three flags above.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetRepairs",
                                                new SqlParameter("DateStart", settings.ReportDates.From.Date),
                                                new SqlParameter("DateEnd", settings.ReportDates.To.Date),
                                                new SqlParameter("Staff", XmlHelper.GetXmlDescription(settings.StaffingsIds)),
                                                new SqlParameter("Regions", XmlHelper.GetXmlDescription(settings.RegionIds)),
                                                new SqlParameter("Customer", posParam),
                                                new SqlParameter("Warehouse", warehouseParam),
                                                new SqlParameter("ServicesCentres", XmlHelper.GetXmlDescription(settings.ServiceCentersIds)),
                                                new SqlParameter("RepairStatus", XmlHelper.GetXmlDescription(settings.ApplicationStatusesIds)),
                                                new SqlParameter("Model", XmlHelper.GetXmlDescription(settings.ModelsIds)),
                                                new SqlParameter("Brand", XmlHelper.GetXmlDescription(settings.BrandsIds)),
                                                new SqlParameter("Manufacturer", XmlHelper.GetXmlDescription(settings.ManufacturersIds)),
                                                new SqlParameter("IsRepeated", isRepeated),
                                                new SqlParameter("IsDiagnostic", isDiagnostic),
                                                new SqlParameter("IsFalseAlarm", isFalseAlarm),
                                                new SqlParameter("DateProductionFrom", dateProductionFrom),
                                                new SqlParameter("DateProductionTo", dateProductionTo),
                                                new SqlParameter("RecoveryDateFrom", recoveryDateFrom),
                                                new SqlParameter("RecoveryDateTo", recoveryDateTo),
                                                new SqlParameter("ShowRepairWorksDetails", settings.DetalizationByWorks),
                                                new SqlParameter("ShowSparePartsDetails", settings.DetalizationByElements),
                                                new SqlParameter("ShowBreakagesDetails", settings.DetalizationByBreaks),
                                                new SqlParameter("ShowBreakageTypesDetails", settings.DetalizationByBreaksType));

            if (ds != null)
            {
                resultTable = ds.Tables[0];
            }

            // Sorting applies to the table's DefaultView by repair id, then cost. The DataTable is
            // returned itself, so the order shows only to code that reads through its DefaultView,
            // such as data binding.
            DataView view = resultTable.DefaultView;
            view.Sort = "POSRepairs_ID ASC, RepairCost ASC";

            return resultTable;
        }
    }
}
