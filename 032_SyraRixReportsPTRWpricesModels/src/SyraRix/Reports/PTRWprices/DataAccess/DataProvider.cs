/*
 * Runs the PTRWprices report's database work through one lazily created, static BLToolkit
 * DbManager, whose connection also holds the session temp tables that many queries depend on.
 * Lookup methods return DataTables from stored procedures, and view methods map a procedure's rows
 * to model lists using the country, period and status from Settings. Edit and save methods first
 * recreate #PTRWPrices, fill it in batches of 500, and then call spPTRWPricesChange with the price
 * type and a mode. Imports ask the server for a table name, bulk-copy the loaded DataTable into it
 * over a separate SqlConnection, run the type's import procedure and read back invalid rows.
 * Filter ids go into #distributors, #customers, #networks and #products, which InitSettingsTable
 * must first create on the same connection.
 */
namespace SyraRix.Reports.PTRWprices.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using BLToolkit.Data;
    using Ixvonex.Reports.DataAccess;
    using Models;
    using Utils;

    /// <summary>
    /// Performs data queries for the report
    /// </summary>
    internal static class DataProvider
    {
        /// <summary>
        /// Stores current database connection parameters, such as:
        /// host name, database name, login, password, etc.
        /// </summary>
        private static DbManager _db;
        /// <summary>
        /// Gets a value indicating handler for the database
        /// </summary>
        private static DbManager Db
        {
            get
            {
                // The handle is created on first access and then returned again on later accesses,
                // so every caller, and every temp table created through it, shares one connection.
                if (_db == null)
                {
                    DbManagerInit();
                }
                else if (CheckDbWasChanged())
                {
                    _db.Close();
                    DbManagerInit();
                }

                return _db;
            }
        }

        /// <summary>
        /// Stays empty until DbManagerInit runs, so any use of it must come after the first access
        /// to Db. SaveLoadedPlans meets this rule by calling GetTempTableName, which touches Db,
        /// before InsertPricesIntoTmp.
        /// </summary>
        private static string _connectionString = string.Empty;

        /// <summary>
        /// Initializes DB handler and sets default connection string;
        /// </summary>
        static void DbManagerInit()
        {
            // Cleared before the connection string is registered, so the parameterless DbManager
            // constructor below picks up the string added on the next line.
            DbManager.DefaultConfiguration = "";
            // If the host supplies no connection string, the host setting PTRWpricesConnectionString is used. _connectionString
            // keeps the value so that SqlBulkCopy can open its own connection to the same
            // database.
            _connectionString = HostConfiguration.DBSqlConnection ?? ConfigurationManager.AppSettings["PTRWpricesConnectionString"];
            DbManager.AddConnectionString(_connectionString);
            _db = new DbManager();
            // The timeout is in seconds, so 900 gives commands on this handle up to 15 minutes.
            _db.Command.CommandTimeout = 900;
        }

        /// <summary>
        /// Says if selected database was changed
        /// and it is need to reinitialize DB handle
        /// </summary>
        static bool CheckDbWasChanged()
        {
            return false;
        }

        /// <summary>
        /// Returns the scalar from dbo.spPTRWGetAcces, or 0 when the call throws for any reason, so
        /// a failure and a real level of 0 look the same to the caller.
        /// </summary>
        public static int GetUserAccesLevel()
        {
            var result = 0;
            try
            {
                result = Db.SetSpCommand("dbo.spPTRWGetAcces").ExecuteScalar<int>();
            }
            catch
            {
                result = 0;
            }
            return result;
        }
        
        /// <summary>
        /// Gets all price types from the DB
        /// </summary>
        /// <returns>Datatable with price types</returns>
        public static DataTable GetPricesTypes()
        {
            // Returns the id and caption of every row in typeimportprices, in the order the server
            // returns them.
            return Db.SetCommand(@"SELECT id, caption FROM dbo.typeimportprices;").ExecuteDataTable();
        }

        /// <summary>
        /// Gets all regions from the DB
        /// </summary>
        /// <returns>Datatable with regions</returns>
        public static DataTable GetRegions()
        {
            return Db.SetSpCommand("spDW_PTRW_RegionsGetList").ExecuteDataTable();
        }

        /// <summary>
        /// Gets all distributors from the DB
        /// </summary>
        /// <returns>Datatable with distributors</returns>
        public static DataTable GetDistributors()
        {
            return Db.SetSpCommand("spDW_PTRW_Distributors").ExecuteDataTable();
        }

        /// <summary>
        /// Gets all customers from the DB
        /// </summary>
        /// <returns>Datatable with customers</returns>
        public static DataTable GetCustomers()
        {
            return Db.SetSpCommand("spDW_PTRW_Customers").ExecuteDataTable();
        }

        /// <summary>
        /// Gets all networks from the DB
        /// </summary>
        /// <returns>Datatable with networks</returns>
        public static DataTable GetNetworks()
        {
            return Db.SetSpCommand("spDW_PTRW_Networks").ExecuteDataTable();
        }
        /// <summary>
        /// Gets all products from the DB
        /// </summary>
        /// <returns>Datatable with products</returns>
        public static DataTable GetProductTree(string countryId)
        {
            // countryId is sent unchanged as the @country_id string parameter.
            return Db.SetSpCommand("spDW_PTRW_ProductsGetTree", Db.Parameter("@country_id", countryId))
                .ExecuteDataTable();
        }

        /// <summary>
        /// Gets temp table name
        /// </summary>
        /// <param name="typeOfPrice">Type of type of import prices</param>
        /// <param name="tableName">Out parameter for unique table name</param>
        private static void GetTempTableName(string typeOfPrice, out string tableName)
        {
            // Seeds the output parameter with a string value. After ExecuteNonQuery, the real name
            // is read back from the command's parameter collection.
            tableName = string.Empty;
            Db.SetSpCommand("dbo.spgetGlobalTable",
                            Db.Parameter("@typeFile", typeOfPrice),
                            Db.Parameter(ParameterDirection.Output, "@tableNAme", tableName))
                .ExecuteNonQuery();
            // Reads the output value from Db.Command, which still holds this procedure's
            // parameters only because no other command runs in between. Any other command sent
            // through Db before this line would replace them.
            tableName = ((IDbDataParameter)Db.Command.Parameters["@tableNAme"]).Value.ToString();
        }

        /// <summary>
        /// Imports a loaded sheet in four ordered steps: get a server table name for the price
        /// type, bulk-copy the rows into it, run the type's import procedure on that table, then
        /// return the rows reported as invalid. data must implement IPriceType, because otherwise
        /// pType is null and reading pType.Type throws NullReferenceException.
        /// </summary>
        internal static DataTable SaveLoadedPlans(DataTable data)
        {
            string gTableName;
            var pType = data as IPriceType;
            GetTempTableName(pType.Type.ToString(), out gTableName);
            InsertPricesIntoTmp(gTableName, data, pType);
            SavePricesToDB(gTableName, pType);
            return GetIncorrectPrices(gTableName, data);
        }

        /// <summary>
        /// Uses its own SqlConnection rather than Db, so the destination table must be visible from
        /// another session; a #local table created on Db's connection would not be found. No column
        /// mappings are set, so SqlBulkCopy matches columns by position and data's column order
        /// must follow the table's.
        /// </summary>
        private static void InsertPricesIntoTmp(string tableName, DataTable data, IPriceType type)
        {
            using (var cnn = new SqlConnection(_connectionString))
            {
                var copy = new SqlBulkCopy(cnn) { DestinationTableName = tableName };
                cnn.Open();
                copy.BulkCopyTimeout = 900;
                copy.WriteToServer(data);
            }
        }

        public static void InitSettingsTable()
        {
            // Each table is dropped if it exists and then recreated empty, so calling this again
            // clears filters from an earlier run. These local temp tables are created in an ad hoc
            // batch, so they live for the rest of the session on Db's connection;
            // PopulateSettingsTables and the later queries must therefore use the same handle.
            Db.SetCommand(@"IF OBJECT_ID('tempdb..#distributors') IS NOT NULL
                                                     DROP TABLE #distributors;
                                                     CREATE TABLE #distributors ( distr_id INT );
                                                     IF OBJECT_ID('tempdb..#customers') IS NOT NULL
                                                         DROP TABLE #customers;
                                                     CREATE TABLE #customers ( cust_id INT );
                                                     IF OBJECT_ID('tempdb..#networks') IS NOT NULL
                                                         DROP TABLE #networks;
                                                     CREATE TABLE #networks ( network_id INT );
                                                     IF OBJECT_ID('tempdb..#products') IS NOT NULL
                                                         DROP TABLE #products;
                                                     CREATE TABLE #products ( product_id INT );")
                .ExecuteNonQuery();
        }
        
        public static void InitEditTable()
        {
            // Recreates #PTRWPrices empty on Db's connection. Every edit and save method calls
            // this first, so ids or rows from an earlier call are not sent again. Neither populate
            // method fills ErrorMessage or country_id.
            Db.SetCommand(@"IF OBJECT_ID('tempdb..#PTRWPrices') IS NOT NULL
                                                     DROP TABLE #PTRWPrices; CREATE TABLE  #PTRWPrices (id bigint, 
                                                     [ErrorMessage] varchar (max) COLLATE DATABASE_DEFAULT ,
                                                     value numeric(9,2),startdate datetime ,enddate datetime,
                                                     country_id int, status int )")
                .ExecuteNonQuery();
        }

        #region ptrwView

        #region promoNoNet

        public static List<PromoDiscount> GetPromoView(Settings sett)
        {
            return Db.SetSpCommand("spPromoDiscountsView",
                                   Db.Parameter("@country_id", sett.CountryId),
                                   Db.Parameter("@startdate", sett.DateFrom),
                                   Db.Parameter("@enddate", sett.DateTo),
                                   Db.Parameter("@onlyActive", sett.PriceStatus)
                ).ExecuteList<PromoDiscount>();
        }

        public static List<PromoDiscount> GetEditPromoData(List<long> ids, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWEdit(ids);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode",2) ).ExecuteList<PromoDiscount>();
        }

        /// <summary>
        /// Follows the same sequence as the edit call but fills full rows (value, dates, status)
        /// and calls the procedure with mode 1. The dictionary keys are not written; only the
        /// EditModel values go into the table.
        /// </summary>
        public static List<PromoDiscount> SaveEditedPromoData(Dictionary<long, EditModel> rows, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWSave(rows);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode",1) ).ExecuteList<PromoDiscount>();
        }


        #endregion

        #region promoNet

        /// <summary>
        /// Sends the same parameters as GetPromoView, but to spPromoDiscountsNetView, and maps rows
        /// to PromoDiscountNet.
        /// </summary>
        public static List<PromoDiscountNet> GetPromoNetView(Settings sett)
        {
            return Db.SetSpCommand("spPromoDiscountsNetView",
                                   Db.Parameter("@country_id", sett.CountryId),
                                   Db.Parameter("@startdate", sett.DateFrom),
                                   Db.Parameter("@enddate", sett.DateTo),
                                   Db.Parameter("@onlyActive", sett.PriceStatus)
                ).ExecuteList<PromoDiscountNet>();
        }

        /// <summary>
        /// Follows the same recreate, fill-ids, mode 2 sequence as GetEditPromoData; only the model
        /// type of the result differs.
        /// </summary>
        public static List<PromoDiscountNet> GetEditPromoNetData(List<long> ids, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWEdit(ids);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode", 2)).ExecuteList<PromoDiscountNet>();
        }

        /// <summary>
        /// Follows the same recreate, fill-rows, mode 1 sequence as SaveEditedPromoData, with
        /// results mapped to PromoDiscountNet.
        /// </summary>
        public static List<PromoDiscountNet> SaveEditedPromoNetData(Dictionary<long, EditModel> rows, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWSave(rows);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode", 1)).ExecuteList<PromoDiscountNet>();
        }

        #endregion

        #region regular

        /// <summary>
        /// Sends the Settings filter to spRegularDiscountsView and maps each row to a
        /// RegularDiscount.
        /// </summary>
        public static List<RegularDiscount> GetRegularView(Settings sett)
        {
            return Db.SetSpCommand("spRegularDiscountsView",
                                   Db.Parameter("@country_id", sett.CountryId),
                                   Db.Parameter("@startdate", sett.DateFrom),
                                   Db.Parameter("@enddate", sett.DateTo),
                                   Db.Parameter("@onlyActive", sett.PriceStatus)
                ).ExecuteList<RegularDiscount>();
        }

        /// <summary>
        /// Follows the mode 2 edit sequence, with results mapped to RegularDiscount.
        /// </summary>
        public static List<RegularDiscount> GetEditRegularData(List<long> ids, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWEdit(ids);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode",2) ).ExecuteList<RegularDiscount>();
        }

        /// <summary>
        /// Follows the mode 1 save sequence, with results mapped to RegularDiscount.
        /// </summary>
        public static List<RegularDiscount> SaveEditedRegularData(Dictionary<long, EditModel> rows, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWSave(rows);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode",1) ).ExecuteList<RegularDiscount>();
        }

        #endregion

        #region regularNet

        /// <summary>
        /// Sends the Settings filter to spRegularDiscountsNetView and maps each row to a
        /// RegularDiscountNet.
        /// </summary>
        public static List<RegularDiscountNet> GetRegularNetView(Settings sett)
        {
            return Db.SetSpCommand("spRegularDiscountsNetView",
                                   Db.Parameter("@country_id", sett.CountryId),
                                   Db.Parameter("@startdate", sett.DateFrom),
                                   Db.Parameter("@enddate", sett.DateTo),
                                   Db.Parameter("@onlyActive", sett.PriceStatus)
                ).ExecuteList<RegularDiscountNet>();
        }

        /// <summary>
        /// Follows the mode 2 edit sequence, with results mapped to RegularDiscountNet.
        /// </summary>
        public static List<RegularDiscountNet> GetEditRegularNetData(List<long> ids, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWEdit(ids);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode", 2)).ExecuteList<RegularDiscountNet>();
        }

        /// <summary>
        /// Follows the mode 1 save sequence, with results mapped to RegularDiscountNet.
        /// </summary>
        public static List<RegularDiscountNet> SaveEditedRegularNetData(Dictionary<long, EditModel> rows, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWSave(rows);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode", 1)).ExecuteList<RegularDiscountNet>();
        }

        #endregion

        #region ptr

        /// <summary>
        /// Sends the Settings filter to spPTRPricesView and maps each row to a PTR.
        /// </summary>
        public static List<PTR> GetPTRView(Settings sett)
        {
            return Db.SetSpCommand("spPTRPricesView",
                                   Db.Parameter("@country_id", sett.CountryId),
                                   Db.Parameter("@startdate", sett.DateFrom),
                                   Db.Parameter("@enddate", sett.DateTo),
                                   Db.Parameter("@onlyActive", sett.PriceStatus)
                ).ExecuteList<PTR>();
        }

        /// <summary>
        /// Follows the mode 2 edit sequence, with results mapped to PTR.
        /// </summary>
        public static List<PTR> GetEditPTRData(List<long> ids, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWEdit(ids);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode", 2)).ExecuteList<PTR>();
        }

        /// <summary>
        /// Follows the mode 1 save sequence, with results mapped to PTR.
        /// </summary>
        public static List<PTR> SaveEditedPTRData(Dictionary<long, EditModel> rows, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWSave(rows);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode",1) ).ExecuteList<PTR>();
        }

        #endregion

        #region ptw

        /// <summary>
        /// Sends the Settings filter to spPTWPricesView and maps each row to a PTW.
        /// </summary>
        public static List<PTW> GetPTWView(Settings sett)
        {
            return Db.SetSpCommand("spPTWPricesView",
                                   Db.Parameter("@country_id", sett.CountryId),
                                   Db.Parameter("@startdate", sett.DateFrom),
                                   Db.Parameter("@enddate", sett.DateTo),
                                   Db.Parameter("@onlyActive", sett.PriceStatus)
                ).ExecuteList<PTW>();
        }

        /// <summary>
        /// Follows the mode 2 edit sequence, with results mapped to PTW.
        /// </summary>
        public static List<PTW> GetEditPTWData(List<long> ids, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWEdit(ids);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode", 2)).ExecuteList<PTW>();
        }

        /// <summary>
        /// Follows the mode 1 save sequence, with results mapped to PTW.
        /// </summary>
        public static List<PTW> SaveEditedPTWData(Dictionary<long, EditModel> rows, PtRwTypes type)
        {
            InitEditTable();
            PopulatePTRWSave(rows);
            return Db.SetSpCommand("spPTRWPricesChange", Db.Parameter("@id_file", type), Db.Parameter("@mode",1) ).ExecuteList<PTW>();
        }

        #endregion

        private static void PopulatePTRWSave(Dictionary<long, EditModel> rows)
        {
            // Each row is appended as a literal VALUES tuple followed by a comma, and the trailing
            // comma is trimmed before the statement runs.
            var script = new StringBuilder("INSERT INTO #PTRWPrices ( id , value , startdate , enddate, status ) VALUES");
            var counter = 0;

            foreach (var r in rows.Values)
            {
                // Numbers and dates are written with the invariant culture, so the decimal
                // separator is always a dot whatever the thread culture. A Status of 0 becomes SQL
                // NULL and any other status is written as its number; for example Id 7, Value
                // 12.5, Status 0 gives a tuple starting (7, 12.5, and ending with NULL).
                script.Append(string.Format("({0}, {1}, '{2}', '{3}', {4}),", r.Id, r.Value.ToString(CultureInfo.InvariantCulture),
                                            r.StartDate.ToString(CultureInfo.InvariantCulture), r.EndDate.ToString(CultureInfo.InvariantCulture), r.Status == 0 ? "NULL" : r.Status.ToString()));
                counter++;
                // Flushes every 500 rows, which keeps each statement under SQL Server's limit of
                // 1000 rows per VALUES list. For example, 1203 rows run as statements of 500, 500
                // and 203.
                if (counter == 500)
                {
                    // Drops the comma left after the last tuple.
                    script.Remove(script.Length - 1, 1);
                    Db.SetCommand(script.ToString()).ExecuteNonQuery();
                    script.Clear();
                    // Restores the INSERT prefix so the next batch forms a complete statement.
                    script.Append("INSERT INTO #PTRWPrices ( id , value , startdate , enddate, status ) VALUES");
                    counter = 0;
                }
            }

            // Sends the remainder. With an empty dictionary, counter stays 0, no statement runs
            // and #PTRWPrices stays empty.
            if (counter > 0)
            {
                script.Remove(script.Length - 1, 1);
                Db.SetCommand(script.ToString()).ExecuteNonQuery();
            }

        }

        /// <summary>
        /// Uses the same batching as PopulatePTRWSave but fills only the id column, leaving the
        /// other columns NULL.
        /// </summary>
        private static void PopulatePTRWEdit(List<long> ids)
        {
            var script = new StringBuilder("INSERT INTO #PTRWPrices ( id ) VALUES");
            var counter = 0;

            foreach (var id in ids)
            {
                script.Append(string.Format("({0}),", id));
                counter++;
                // Flushes every 500 ids, for the same reason and with the same batch sizes as the
                // save variant.
                if (counter == 500)
                {
                    script.Remove(script.Length - 1, 1);
                    Db.SetCommand(script.ToString()).ExecuteNonQuery();
                    script.Clear();
                    script.Append("INSERT INTO #PTRWPrices ( id ) VALUES");
                    counter = 0;
                }
            }

            // With an empty list, no INSERT runs and the procedure receives an empty table.
            if (counter > 0)
            {
                script.Remove(script.Length - 1, 1);
                Db.SetCommand(script.ToString()).ExecuteNonQuery();
            }

        }

        #endregion

        public static void PopulateSettingsTables(Settings settings)
        {
            // Shared batch writer for the four filter tables. Each id is bound as a named
            // parameter (@p0, @p1, ...) rather than written into the SQL text, and because counter
            // is reset the names restart at @p0 after every flush. 500 parameters per statement
            // stays under SQL Server's limit of 2100 per command.
            Action<string, List<string>> populator = (script, ids) =>
                {
                    // Kept so the INSERT prefix can be restored after each flush.
                    var oldStart = script;
                    var counter = 0;
                    var parameters = new List<IDbDataParameter>();
                    foreach (var id in ids)
                    {
                        var parameterName = "@p" + counter;
                        // For three ids the text grows to ...VALUES(@p0),(@p1),(@p2), and the
                        // trailing comma is cut before execution.
                        script += string.Format("({0}),", parameterName);
                        parameters.Add(Db.Parameter(parameterName, id));
                        counter++;
                        if (counter == 500)
                        {
                            script = script.Remove(script.Length - 1, 1);
                            Db.SetCommand(script, parameters.ToArray()).ExecuteNonQuery();
                            script = oldStart;
                            // Cleared together with the script, so the next batch binds only its
                            // own parameters.
                            parameters.Clear();
                            counter = 0;
                        }
                    }

                    if (counter > 0)
                    {
                        script = script.Remove(script.Length - 1, 1);
                        Db.SetCommand(script, parameters.ToArray()).ExecuteNonQuery();
                    }
                };

            // Empty lists are skipped, and their tables stay as InitSettingsTable left them. This
            // method assumes those tables already exist on Db's connection.
            if (settings.DistributorsId.Count > 0)
            {
                populator("INSERT INTO #distributors ( distr_id ) VALUES", settings.DistributorsId);
            }

            if (settings.CustomersId.Count > 0)
            {
                populator("INSERT INTO #customers ( cust_id ) VALUES", settings.CustomersId);
            }

            if (settings.NetworksId.Count > 0)
            {
                populator("INSERT INTO #networks ( network_id ) VALUES", settings.NetworksId);
            }

            if (settings.ProductsId.Count > 0)
            {
                populator("INSERT INTO #products ( product_id ) VALUES", settings.ProductsId);
            }
        }

        private static void SavePricesToDB(string tableName, IPriceType type)
        {
            // Picks the import procedure that matches the price type; each one receives only the
            // table name. A type outside these six cases runs nothing, and SaveLoadedPlans still
            // goes on to query for invalid rows.
            switch (type.Type)
            {
                case PtRwTypes.PTRPrices:
                {
                    Db.SetSpCommand("dbo.spPTRPricesImport",
                         Db.Parameter("@tableName", tableName))
                     .ExecuteNonQuery();
                    break;
                }
                case PtRwTypes.PTWPrices:
                {
                    Db.SetSpCommand("dbo.spPTWPricesImport",
                        Db.Parameter("@tableName", tableName))
                    .ExecuteNonQuery();
                    break;
                }

                case PtRwTypes.RegularDiscounts:
                {
                    Db.SetSpCommand("dbo.spRegularDiscountsImport",
                        Db.Parameter("@tableName", tableName))
                    .ExecuteNonQuery();
                    break;
                }

                case PtRwTypes.RegularDiscountsNet:
                {
                    Db.SetSpCommand("dbo.spRegularDiscountsNetImport",
                            Db.Parameter("@tableName", tableName))
                    .ExecuteNonQuery();
                    break;
                }

                case PtRwTypes.PromoDiscounts:
                {
                    Db.SetSpCommand("dbo.spPromoDiscountsImport",
                            Db.Parameter("@tableName", tableName))
                    .ExecuteNonQuery();
                    break;
                }
                case PtRwTypes.PromoDiscountsNet:
                {
                    Db.SetSpCommand("dbo.spPromoDiscountsNetImport",
                            Db.Parameter("@tableName", tableName))
                    .ExecuteNonQuery();
                    break;
                }
            }
        }

        private static DataTable GetIncorrectPrices(string tableName, DataTable data)
        {
            DataTable error = null;
            // Tables that do not implement ICloneErrorTable, or whose CreaErrorableTable returns
            // null, yield a new empty DataTable without querying the server.
            if (data is ICloneErrorTable)
            {
                error = ((ICloneErrorTable)data).CreaErrorableTable();
            }
            if (error == null)
            {
                return new DataTable();
            }
            // Only the error table's column names are used; its rows are ignored.
            var cols = error.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList();
         
            var columns = string.Empty;
            foreach (var c in cols)
            {
                columns = columns + c + ", ";
            }
            // Joins the names as "A, B, " and cuts the last two characters to give "A, B". An
            // error table with no columns leaves columns empty, and Remove with start index -2
            // then throws ArgumentOutOfRangeException.
            columns = columns.Remove(columns.Length - 2);

            // The procedure receives the import table name and this column list, and its result
            // set is returned unchanged.
            return
                Db.SetSpCommand("sp_GetPTRWInvalidImporData",
                                Db.Parameter("@tableName", tableName),
                                Db.Parameter("@columns", columns))
                  .ExecuteDataTable();
        }
        
        /// <summary>
        /// Overwrites fileTemplate on the row whose id equals the enum value. The ExecuteScalar
        /// result is discarded, and if no row matches, nothing changes.
        /// </summary>
        public static void UploadTemplateFile(byte[] file, PtRwTypes type)
        {
            Db.SetCommand("UPDATE typeimportprices SET fileTemplate = (@file) WHERE id = (@type)",
                Db.Parameter("@file", file), Db.Parameter("@type", type)).ExecuteScalar();
        }
        /// <summary>
        /// Reads fileTemplate from the row whose id equals the enum value, the same row that
        /// UploadTemplateFile writes.
        /// </summary>
        public static byte[] DownloadTemplateFile(PtRwTypes type)
        {
            return Db.SetCommand("SELECT fileTemplate FROM typeimportprices WHERE id = (@type)",
                Db.Parameter("@type", type)).ExecuteScalar<byte[]>();
        }
    }
}
