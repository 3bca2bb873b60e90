/*
 * Wraps SQL Server access for the AGNTProject reports behind static methods that call stored
 * procedures or inline SQL and return model lists, DataSets, DataTables or scalars. Every call
 * goes through the lazily built Db property, which reconnects when the host's connection string
 * moves to another database. Save methods walk dictionaries of SimpleItemModel and choose an
 * insert or update procedure from each item's State. Partner payments and the employees base are
 * saved in three steps on one session: create a temp table, insert rows into it, then run the
 * procedure that applies them. Most write paths show exceptions in a message box and do not
 * rethrow them.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Configuration;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using BLToolkit.Data;
using SyraRix.Reports.AGNTProject.Models;
using SyraRix.Reports.AGNTProject.Utils;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.AGNTProject.DataAccess
{
    /// <summary>
    /// Holds one shared DbManager for the whole process, so all methods share one connection and
    /// one command object.
    /// </summary>
    public static class DataProvider
    {
        /// <summary>
        /// Backing field for Db. It stays null until the first access and is replaced when the
        /// database changes.
        /// </summary>
        static DbManager _db;
        /// <summary>
        /// Every read builds the manager on first use, or recreates it if CheckDbWasChanged reports
        /// a new target. Callers that set a command and execute it in two separate Db reads depend
        /// on both reads returning the same instance.
        /// </summary>
        static DbManager Db
        {
            get
            {
                // The first access only initializes. The change check runs only when a manager
                // already exists.
                if (_db == null)
                    DbManagerInit();
                else if (CheckDbWasChanged())
                {
                    // The old connection is closed before a new manager replaces it, so the
                    // previous session is released.
                    _db.Close();
                    DbManagerInit();
                    // Runs only after a reconnect, never on first creation.
                    SyraRix.Reports.AGNTProject.Utils.AccessToApp.ResetAccess();
                }
                return _db;
            }
        }

        #region GetData

        public static List<Period> GetPeriods()
        {
            // Maps each result row of the procedure to a Period through BLToolkit's ExecuteList.
            List<Period> result = Db.SetSpCommand("AP.GetPeriod").ExecuteList<Period>();
            return result;
        }

        public static List<Country> GetCountries(int periodId)
        {
            // Countries are filtered by the given period on the server side.
            List<Country> result = Db.SetSpCommand("AP.GetCountry", 
                    Db.Parameter("@period", periodId)).ExecuteList<Country>();
            return result;
        }

        public static List<Region> GetRegions()
        {
            List<Region> result = Db.SetSpCommand("AP.GetRegion", Db.Parameter("@period")).ExecuteList<Region>();
            return result;
        }

        public static DataSet GetPeriodId(int period, int countryId)
        {
            // Returns every result set of AP.GetStartCSParam for the period and country as tables
            // of one DataSet.
            DataSet result = Db.SetSpCommand("AP.GetStartCSParam", Db.Parameter("@period", period), 
                                             Db.Parameter("@country_id", countryId)).ExecuteDataSet();            
            return result;
        }

        public static int GetUserLevelAccess()
        {
            // Reads the first column of the first row as an int.
            int result = Db.SetSpCommand("AP.GetAccessLevel").ExecuteScalar<int>();
            return result;
        }
        #endregion

        #region DBConnection

        /// <summary>
        /// Method for setting up the data base connection information 
        /// </summary>
        static void DbManagerInit()
        {
            // Resets the default configuration before registering the connection string, so the
            // new DbManager picks up the string added next.
            DbManager.DefaultConfiguration = string.Empty;
            // When the host gives no connection string, the host setting AGNTProjectConnectionString is used.
            DbManager.AddConnectionString(HostConfiguration.DBSqlConnection ?? ConfigurationManager.AppSettings["AGNTProjectConnectionString"]);
            // The manager is created only after the connection string is registered, because it
            // takes the current default.
            _db = new DbManager();
            // The timeout is in seconds, so commands may run for up to 15 minutes before they
            // fail.
            _db.Command.CommandTimeout = 900;
        }
        /// <summary>
        /// Method for checking that the database has been changed
        /// </summary>
        static bool CheckDbWasChanged()
        {
            // Returns false whenever the host gives no connection string, so the AppSettings
            // fallback never triggers a reconnect. Otherwise it returns true when the host string
            // no longer contains the string of the open connection.
            var result = HostConfiguration.DBSqlConnection != null &&
                HostConfiguration.DBSqlConnection.Contains(_db.Connection.ConnectionString) == false;

            return result;
        }
        #endregion

        public static int GetPeriodStatus(int periodId)
        {
            // The period id is written straight into the SQL text. The NOLOCK hint reads the row
            // without waiting for locks.
            Func<long, string> sqlExpr = l => "SELECT p.Status FROM ap.Period AS p WITH(NOLOCK) WHERE p.Period_id =  " + l;
            // Status comes back as an int from the first row.
            return Db.SetCommand(sqlExpr(periodId)).ExecuteScalar<int>();
        }

        public static DataSet GetCostsLimits(int periodId)
        {
            // One DataSet per period. Its tables mirror the result sets of the procedure.
            DataSet result = Db.SetSpCommand("AP.GetLimitsOfSpends", 
                            Db.Parameter("@period_id", periodId)).ExecuteDataSet();
            return result;
        }

        public static DataSet GetBonusAmount(int periodId)
        {
            DataSet result = Db.SetSpCommand("AP.GetBonusAmount",
                    Db.Parameter("@period_id", periodId)).ExecuteDataSet();
            return result;
        }

        public static DataSet GetAmortization(int periodId)
        {
            DataSet result = Db.SetSpCommand("AP.GetAmortization",
                    Db.Parameter("@period_id", periodId)).ExecuteDataSet();
            return result;
        }

        public static DataSet GetCountrySettings(int periodId)
        {
            DataSet result = Db.SetSpCommand("AP.GetCountrySettings",
                            Db.Parameter("@period_id", periodId)).ExecuteDataSet();
            return result;
        }

        public static DataTable GetAgentPaymentTypes()
        {
            // Takes the first result set of the procedure as a DataTable.
            DataTable dt = Db.SetSpCommand("AP.GetAgentPaymentTypes").ExecuteDataTable();
            return dt;
        }

        public static void SaveCostsLimChanges(int periodId, Dictionary<String, SimpleItemModel> data)
        {
            // An empty dictionary returns before Db is touched, so no connection is opened and no
            // change check runs.
            if (data.Count == 0)
            {
                return;
            }

            foreach (var item in data)
            {
                // Tag carries the value code for a new limit. Items in any state outside the four
                // handled ones are skipped.
                if (item.Value.State == ItemState.New)
                {
                    Db.SetSpCommand("AP.INS_CS_LimitsOfSpends", Db.Parameter("@period_id", periodId),
                        Db.Parameter("@value_code", item.Value.Tag), Db.Parameter("@value", item.Value.Value))
                        .ExecuteNonQuery();
                }
                else if (item.Value.State == ItemState.Modified || item.Value.State == ItemState.Deactivated ||
                         item.Value.State == ItemState.Activated)
                {
                    // Deactivated items get status 9, and Modified or Activated items get 2.
                    int? status = item.Value.State == ItemState.Deactivated ? 9 : 2;
                    // Only Modified items send a value. Deactivated and Activated items send
                    // DBNull, so only their status is meant to change.
                    Db.SetSpCommand("AP.UPD_CS_LimitsOfSpends", Db.Parameter("@limits_id", item.Value.Id),
                        Db.Parameter("@value", item.Value.State == ItemState.Modified ? (object)item.Value.Value : DBNull.Value),
                        Db.Parameter("@Status", status));

                    // Runs the command prepared just above on the same shared manager.
                    Db.ExecuteNonQuery();
                }
            }
        }        

        /// <summary>
        /// Same state dispatch as the limits save, but an item's status is carried only by its
        /// value.
        /// </summary>
        public static void SaveBonusSizeChanges(int periodId, Dictionary<String, SimpleItemModel> data)
        {
            if (data.Count == 0)
            {
                return;
            }

            foreach (var item in data)
            {
                if (item.Value.State == ItemState.New)
                {
                    // Tag2 goes to the user type and Tag to the user level, the reverse of what
                    // their names suggest.
                    Db.SetSpCommand("AP.INS_CS_BonusAmount", 
                        Db.Parameter("@period_id", periodId),
                        Db.Parameter("@userType_id", item.Value.Tag2),
                        Db.Parameter("@userLevel", item.Value.Tag),
                        Db.Parameter("@value", item.Value.Value)).ExecuteNonQuery();
                }

                else if (item.Value.State == ItemState.Modified || item.Value.State == ItemState.Deactivated ||
                         item.Value.State == ItemState.Activated)
                {
                    // Deactivated items send DBNull as the value, while Modified and Activated
                    // items send the current value. No status parameter is passed.
                    Db.SetSpCommand("AP.UPD_CS_BonusAmount", 
                        Db.Parameter("@Bonus_id", item.Value.Id),
                        Db.Parameter("@value", item.Value.State == ItemState.Deactivated ? DBNull.Value : (object)item.Value.Value));                                        

                    Db.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Mirrors SaveBonusSizeChanges with the amortization insert and update procedures and the
        /// same Tag and Tag2 mapping.
        /// </summary>
        public static void SaveAmortizationChanges(int periodId, Dictionary<String, SimpleItemModel> data)
        {
            if (data.Count == 0)
            {
                return;
            }
            foreach (var item in data)
            {
                if (item.Value.State == ItemState.New)
                {
                    Db.SetSpCommand("AP.INS_CS_Amortization",
                        Db.Parameter("@period_id", periodId),
                        Db.Parameter("@userType_id", item.Value.Tag2),
                        Db.Parameter("@userLevel", item.Value.Tag),
                        Db.Parameter("@value", item.Value.Value)).ExecuteNonQuery();
                }

                else if (item.Value.State == ItemState.Modified || item.Value.State == ItemState.Deactivated ||
                         item.Value.State == ItemState.Activated)
                {
                    // A Deactivated item clears the value with DBNull. Other handled states resend
                    // the current value.
                    Db.SetSpCommand("AP.UPD_CS_Amortization",
                        Db.Parameter("@amortization_id", item.Value.Id),
                        Db.Parameter("@value", item.Value.State == ItemState.Deactivated ? DBNull.Value : (object)item.Value.Value));

                    Db.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Has no branch for New, so new country settings are ignored here and only existing ids
        /// are updated.
        /// </summary>
        public static void SaveCountrySettingChanges(int periodId, Dictionary<String, SimpleItemModel> data)
        {
            if (data.Count == 0)
            {
                return;
            }
            foreach (var item in data)
            {
                if (item.Value.State == ItemState.Modified || item.Value.State == ItemState.Deactivated ||
                         item.Value.State == ItemState.Activated)
                {
                    // Parsing runs before the state is checked, so an item whose value text does
                    // not parse as a decimal under the current culture throws even when it is
                    // Deactivated and would send DBNull.
                    decimal value = decimal.Parse(item.Value.Value.ToString());
                    Db.SetSpCommand("AP.UPD_CS_CountrySettings",
                        Db.Parameter("@сountrySettings_id", item.Value.Id),
                        Db.Parameter("@value", item.Value.State == ItemState.Deactivated ? DBNull.Value : (object)value));

                    Db.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Covers all four handled states with one procedure, and it has no period argument.
        /// </summary>
        public static void SavePaymentTypeChanges(Dictionary<String, SimpleItemModel> data)
        {
            if (data.Count == 0)
            {
                return;
            }

            foreach (var item in data)
            {
                if (item.Value.State == ItemState.New || item.Value.State == ItemState.Modified || 
                    item.Value.State == ItemState.Deactivated || item.Value.State == ItemState.Activated)
                {
                    // 9 for Deactivated, 2 for Modified or Activated. New items ignore this value.
                    int? status = item.Value.State == ItemState.Deactivated ? 9 : 2;
                    // A New item sends DBNull for both id and status, so the procedure can tell an
                    // insert from an edit. Tag carries the payment type text.
                    Db.SetSpCommand("AP.EditAgentPaymentTypes",
                        Db.Parameter("@agentPayment_id", item.Value.State == ItemState.New ? DBNull.Value : (object)item.Value.Id),
                        Db.Parameter("@typeAgentPayment", item.Value.Tag),
                        Db.Parameter("@Status", item.Value.State == ItemState.New ? DBNull.Value : (status == null ? DBNull.Value : (object)status)));

                    Db.ExecuteNonQuery();
                }
            }
        }

        #region PartnerCompensation

        /// <summary>
        /// First step of the partner payment save. It recreates #tmpPaymentWithPartner on the
        /// current session, so SavePartnerPaymentTmpTable and SavePartnerPayment must follow on the
        /// same connection before a reconnect drops it.
        /// </summary>
        public static void InitBeforeSavePartnerPayment()
        {
            try
            {
                // Drops any copy left from an earlier save on this session, so the SELECT INTO
                // that follows does not fail because the table already exists.
                string strSQL = "EXEC sys.sp_MSdroptemptable @tname = '#tmpPaymentWithPartner'";
                Db.SetCommand(strSQL).ExecuteNonQuery();
                // SELECT TOP 0 INTO copies the column layout of AP.PaymentWithPartner into the
                // temp table without copying any rows.
                strSQL =
                    "SELECT TOP 0 " +
                    "pwp.distr_id, pwp.Region_id, pwp.agentPayment_id, pwp.Comment, pwp.date_from, pwp.date_to, " +
                    "pwp.amount, pwp.Status " +
                    "INTO #tmpPaymentWithPartner " +
                    "FROM AP.PaymentWithPartner AS pwp " +
                    "";
                Db.SetCommand(strSQL).ExecuteNonQuery();
                // Adds the id column that the insert fills for existing payments and leaves NULL
                // for new ones.
                strSQL = "ALTER TABLE #tmpPaymentWithPartner ADD paymentPartner_id BIGINT NULL";
                Db.SetCommand(strSQL).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Failures are only shown to the user, so callers go on to insert rows even if the
                // table was not created.
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Second step of the partner payment save. It stages one grid row into the temp table and
        /// is called once for each row to save.
        /// </summary>
        public static void SavePartnerPaymentTmpTable(DataRow row)
        {
            string strSQL;
            string strDateFrom;
            string strDateTo;
            // чтобы в date_from попало именно то время, которое выбрано и чтобы в в date_to mожно было добавить NULL
            try
            {
                // Both dates are turned into text with a four-digit year, month and day and no
                // separators. The time of day is dropped.
                DateTime dt0 = Convert.ToDateTime(row["date_from"].ToString());
                strDateFrom = dt0.ToString("yyyyMMdd");
                // An empty date_to becomes DateTime.MinValue as a marker. It then turns into a
                // null string and is sent as DBNull.
                DateTime dt = (string.IsNullOrEmpty(row["date_to"].ToString())) ? DateTime.MinValue : Convert.ToDateTime(row["date_to"].ToString());
                if (dt == DateTime.MinValue)
                    strDateTo = null;
                else
                    strDateTo = dt.ToString("yyyyMMdd");
            }
            catch (Exception ex)
            {
                // A date that cannot be parsed under the current culture stops this row before
                // anything is inserted.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return;
            }
            try
            {
                // Every staged row is written with status 2, whatever status the grid row had.
                strSQL =
                    "INSERT #tmpPaymentWithPartner(paymentPartner_id, distr_id, Region_id, agentPayment_id, Comment, date_from, date_to, amount, Status) " +
                    "VALUES(@paymentPartner_id, @distr_id, @Region_id, @agentPayment_id, @Comment, @date_from, @date_to, @amount, 2)";
                // An empty paymentPartner_id is sent as DBNull, which marks a payment that has no
                // id yet. The other columns pass the row's values through unchanged.
                Db.SetCommand(strSQL,
                    Db.Parameter("@paymentPartner_id", string.IsNullOrEmpty(row["paymentPartner_id"].ToString()) ? DBNull.Value : row["paymentPartner_id"]),
                    Db.Parameter("@distr_id", row["distr_id"]),
                    Db.Parameter("@Region_id", row["Region_id"]),
                    Db.Parameter("@agentPayment_id", row["agentPayment_id"]),
                    Db.Parameter("@Comment", row["Comment"].ToString()),
                    Db.Parameter("@date_from", TextOrNull(strDateFrom)),
                    Db.Parameter("@date_to", TextOrNull(strDateTo)),
                    Db.Parameter("@amount", row["amount"])).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Last step of the partner payment save. It runs AP.EDIT_PaymentWithPartner on the same
        /// session that holds the staged temp table.
        /// </summary>
        public static void SavePartnerPayment()
        {
            try
            {
                string strSQL = "EXEC AP.EDIT_PaymentWithPartner";
                Db.SetCommand(strSQL).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// The region list is passed to the procedure as one string.
        /// </summary>
        public static DataTable GetPartnerPayments(int allHist, int periodId, String regionIdLst)
        {
            DataTable result = Db.SetSpCommand("AP.GetPaymentWithPartner",
                Db.Parameter("@pAllHist", allHist), Db.Parameter("@period_id", periodId), Db.Parameter("@RegionIdLst", regionIdLst)).ExecuteDataTable();
            return result;
        }

        #endregion

        /// <summary>
        /// Return date of last open period
        /// </summary>        
        public static DateTime LastOpenPeriod(int periodId)
        {
            // Converts the scalar result of the procedure to a DateTime.
            DateTime dt = Db.SetSpCommand("AP.GetLastOpenPeriod", Db.Parameter("@period_id", periodId)).ExecuteScalar<DateTime>();
            return dt;
        }

        
        public static DataTable GetDistrib(int? periodId, int? showAll, String regionIdLst)
        {
            // The nullable ids and flags are passed as they are, so a null reaches BLToolkit's
            // parameter builder unchanged.
            DataTable result = Db.SetSpCommand("AP.GetDistrib",
                 Db.Parameter("@period_id", periodId), Db.Parameter("@ShowAll", showAll), Db.Parameter("@RegionIdLst", regionIdLst)).ExecuteDataTable();
            return result;
        }

        public static DataTable GetAgentPaymentTypesDistrib(int? showAll)
        {
            DataTable dt = Db.SetSpCommand("AP.GetAgentPaymentTypesDistrib", Db.Parameter("@ShowAll", showAll)).ExecuteDataTable();
            return dt;
        }

        public static DataTable GetRegionCountry(int countryId)
        {
            DataTable dt = Db.SetSpCommand("AP.GetRegionCountry",
                            Db.Parameter("@country_id", countryId)).ExecuteDataTable();
            return dt;
        }
        /// <summary>
        /// Takes the distributor's regions, optionally all of them depending on showAll.
        /// </summary>
        public static DataTable GetRegionDistrib(int? distrId, int? showAll)
        {
            DataTable dt = Db.SetSpCommand("AP.GetRegionDistrib",
                            Db.Parameter("@Distr_id", distrId), Db.Parameter("@ShowAll", showAll)).ExecuteDataTable();
            return dt;
        }

        public static DataTable GetEmployeesBase(int periodId, String regionIdLst)
        {
            // Stays null if the procedure call throws, which is what callers then receive.
            DataTable dt = null;
            try
            {
                dt = Db.SetSpCommand("AP.GetEmployeesBase",
                                Db.Parameter("@period_id", periodId), Db.Parameter("@RegionIdLst", regionIdLst)).ExecuteDataTable();
                // The composite key of Sector_id and Period_id lets callers find a row with
                // Rows.Find using both values. Setting it throws if two rows share a pair.
                DataColumn[] PrimaryKeyColumns = new DataColumn[2];
                PrimaryKeyColumns[0] = dt.Columns["Sector_id"];
                PrimaryKeyColumns[1] = dt.Columns["Period_id"];
                dt.PrimaryKey = PrimaryKeyColumns;
            }
            catch (Exception ex)
            {
                // The message includes the period and region list. If only the key assignment
                // failed, the table is still returned, but without a primary key.
                System.Windows.Forms.MessageBox.Show("Ошибка: - " + ex.Message + "; periodId - " + periodId + "; regionIdLst - " + regionIdLst);

            }
            return dt;
        }

        #region GetEmployeesBase

        /// <summary>
        /// Returns the limits for one value code, optionally including the ones not currently
        /// active depending on showAll.
        /// </summary>
        public static DataTable GetLimitsOfSpendsByCode(int periodId, string valueCode, int? showAll)
        {
            DataTable dt = Db.SetSpCommand("AP.GetLimitsOfSpendsByCode",
                            Db.Parameter("@period_id", periodId), Db.Parameter("@value_code", valueCode), Db.Parameter("@ShowAll", showAll)).ExecuteDataTable();
            return dt;
        }
        #endregion

        /// <summary>
        /// Second step of the employees base save. It stages one row into #UPDEmpBaseIn, which
        /// InitBeforeSaveEmployeesBase must have created on this session. All values are sent as
        /// text to match the VARCHAR columns.
        /// </summary>
        public static void SaveEmployeesBaseTmpTable(DataRow row)
        {
            string strDateFrom;
            // Builds a lookup of one limit's value by its id, with the id written into the SQL
            // text.
            Func<long, string> sqlCompLimit = l => "SELECT value FROM AP.CS_LimitsOfSpends WITH(NOLOCK)" +
                "WHERE limits_id = " + l;
            string strPublicTrCompensation_val, strConnectionCompensation_val, strConnectionTabletCompensation_val, strFoodCompensation_val, strStationeryCompensation_val;
            // чтобы в date_from попало именно то время, которое выбрано и чтобы в в strDateTo mожно было добавить NULL
            try
            {
                // An empty ActiveFrom is sent as DBNull. Otherwise the date is formatted as year,
                // month and day digits.
                DateTime dt0 = (string.IsNullOrEmpty(row["ActiveFrom"].ToString())) ? DateTime.MinValue : Convert.ToDateTime(row["ActiveFrom"].ToString());
                if (dt0 == DateTime.MinValue)
                    strDateFrom = null;
                else
                    strDateFrom = dt0.ToString("yyyyMMdd");
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return;
            }
            // формируем значения компенсаций
            try
            {
                // Each limit id is unboxed as long, so a column of any other type throws
                // InvalidCastException. That lands in the catch below and the row is skipped. A
                // DBNull id becomes 0.
                long l0 = (row["PublicTrCompensation_LimitID"] != DBNull.Value) ? (long)row["PublicTrCompensation_LimitID"] : 0;
                long l1 = (row["ConnectionCompensation_LimitID"] != DBNull.Value) ? (long)row["ConnectionCompensation_LimitID"] : 0;
                long l2 = (row["ConnectionTabletCompensation_LimitID"] != DBNull.Value) ? (long)row["ConnectionTabletCompensation_LimitID"] : 0;
                long l3 = (row["FoodCompensation_LimitID"] != DBNull.Value) ? (long)row["FoodCompensation_LimitID"] : 0;
                long l4 = (row["StationeryCompensation_LimitID"] != DBNull.Value) ? (long)row["StationeryCompensation_LimitID"] : 0;
                string strSQL;
                // Id 0 means no limit, so the value stays null and is sent as DBNull. A nonzero id
                // is replaced by its stored value, read as a long and converted to text.
                if (l0 != 0)
                {
                    strSQL = sqlCompLimit(l0);
                    strPublicTrCompensation_val = Db.SetCommand(strSQL).ExecuteScalar<long>().ToString();
                }
                else
                    strPublicTrCompensation_val = null;
                if (l1 != 0)
                {
                    strSQL = sqlCompLimit(l1);
                    strConnectionCompensation_val = Db.SetCommand(strSQL).ExecuteScalar<long>().ToString();
                }
                else
                    strConnectionCompensation_val = null;
                if (l2 != 0)
                {
                    strSQL = sqlCompLimit(l2);
                    strConnectionTabletCompensation_val = Db.SetCommand(strSQL).ExecuteScalar<long>().ToString();
                }
                else
                    strConnectionTabletCompensation_val = null;
                if (l3 != 0)
                {
                    strSQL = sqlCompLimit(l3);
                    strFoodCompensation_val = Db.SetCommand(strSQL).ExecuteScalar<long>().ToString();
                }
                else
                    strFoodCompensation_val = null;
                if (l4 != 0)
                {
                    strSQL = sqlCompLimit(l4);
                    strStationeryCompensation_val = Db.SetCommand(strSQL).ExecuteScalar<long>().ToString();
                }
                else
                    strStationeryCompensation_val = null;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
                return;
            }
            // здесь нужно для sector_id и новый статус присвоить
            string statusIdStr = row["Status"].ToString();
            // Stays empty if no sector status matches the row's Status id, and the empty string is
            // then sent as is.
            string statusStr = "";
            StatusSectorList statusSectorList = new StatusSectorList();
            // Compares ids as strings and takes only the first match, turning the numeric status
            // into its display name.
            foreach (StatusSector retStatus in statusSectorList.StatusSector.Where(sector => sector.StatusSectorId.ToString() == statusIdStr))
            {
                statusStr = retStatus.StatusSectorName;
                break;
            }
            // здесь нужно для sector_id и новый графикработы присвоить  
            string workSchemaIdStr = row["WorkSchema"].ToString();
            string workSchemaStr = "";
            // Like the status lookup, this maps the WorkSchema id to the first matching name, or
            // leaves an empty string.
            WorkSchemaList workSchemaList = new WorkSchemaList();
            foreach (WorkSchema retSchema in workSchemaList.WorkSchemata.Where(schema => schema.WorkSchemaId.ToString() == workSchemaIdStr))
            {
                workSchemaStr = retSchema.WorkSchemaName;
                break;
            }
            try
            {
                // The column list matches the temp table, except isNotValid, which is omitted so
                // each row starts at its default of 0.
                string strSQL =
                "INSERT #UPDEmpBaseIn(Sector_id, Period_id, ActiveFrom, WorkSchema, Salary1, ConstPart_sum, Amortization_norm, MileagePerMonth_fact, FuelConsumption_norm, Fuel_price, " +
                             "PublicTrCompensation_val, ConnectionCompensation_val, ConnectionTabletCompensation_val, FoodCompensation_val, StationeryCompensation_val, WorkDays_total, WorkedDays_num, " +
                             "AddCompensation, VariablePartClosingPerc_fact, CorrectVarPartPrevP_sum, Comment, Status)" +
                "VALUES(@Sector_id, @Period_id, @ActiveFrom, @WorkSchema, @Salary1, @ConstPart_sum, @Amortization_norm, @MileagePerMonth_fact, @FuelConsumption_norm, @Fuel_price, " +
                            "@PublicTrCompensation_val, @ConnectionCompensation_val, @ConnectionTabletCompensation_val, @FoodCompensation_val, @StationeryCompensation_val, @WorkDays_total, @WorkedDays_num, " +
                            "@AddCompensation, @VariablePartClosingPerc_fact, @CorrectVarPartPrevP_sum, @Comment, @Status" +
                            ")";
                // Empty texts become DBNull through TextOrNull, except WorkSchema, Comment and
                // Status, which are sent even when empty. Commas in the three decimal fields
                // become dots, so "1,5" is stored as "1.5".
                Db.SetCommand(strSQL,
                    Db.Parameter("@Sector_id", row["Sector_id"]),
                    Db.Parameter("@Period_id", row["Period_id"]),
                    Db.Parameter("@ActiveFrom", TextOrNull(strDateFrom)),
                    Db.Parameter("@WorkSchema", workSchemaStr),
                    Db.Parameter("@Salary1", TextOrNull(row["Salary1"].ToString())),
                    Db.Parameter("@ConstPart_sum", TextOrNull(row["ConstPart_sum"].ToString())),
                    Db.Parameter("@Amortization_norm", TextOrNull(row["Amortization_norm"].ToString().Replace(",", "."))),
                    Db.Parameter("@MileagePerMonth_fact", TextOrNull(row["MileagePerMonth_fact"].ToString())),
                    Db.Parameter("@FuelConsumption_norm", TextOrNull(row["FuelConsumption_norm"].ToString().Replace(",", "."))),
                    Db.Parameter("@Fuel_price", TextOrNull(row["Fuel_price"].ToString().Replace(",", "."))),
                    Db.Parameter("@PublicTrCompensation_val", TextOrNull(strPublicTrCompensation_val)),
                    Db.Parameter("@ConnectionCompensation_val", TextOrNull(strConnectionCompensation_val)),
                    Db.Parameter("@ConnectionTabletCompensation_val", TextOrNull(strConnectionTabletCompensation_val)),
                    Db.Parameter("@FoodCompensation_val", TextOrNull(strFoodCompensation_val)),
                    Db.Parameter("@StationeryCompensation_val", TextOrNull(strStationeryCompensation_val)),
                    Db.Parameter("@WorkDays_total", TextOrNull(row["WorkDays_total"].ToString())),
                    Db.Parameter("@WorkedDays_num", TextOrNull(row["WorkedDays_num"].ToString())),
                    Db.Parameter("@AddCompensation", TextOrNull(row["AddCompensation"].ToString())),
                    Db.Parameter("@VariablePartClosingPerc_fact", TextOrNull(row["VariablePartClosingPerc_fact"].ToString())),
                    Db.Parameter("@CorrectVarPartPrevP_sum", TextOrNull(row["CorrectVarPartPrevP_sum"].ToString())),
                    Db.Parameter("@Comment", row["Comment"].ToString()),
                    Db.Parameter("@Status", statusStr)).ExecuteNonQuery();
            }            
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            
        }

        /// <summary>
        /// Third step of the employees base save. It runs the update procedure on the staged table
        /// and returns its result sets, or null after showing the error.
        /// </summary>
        public static DataSet SaveEmployeesBase()
        {
            try
            {
                string strSQL = "EXEC AP.UPD_EmployeesBase";
                return Db.SetCommand(strSQL).ExecuteDataSet();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
            return null;
        }

        #region SaveEmployeesBase

        /// <summary>
        /// First step of the employees base save. It recreates #UPDEmpBaseIn on the current
        /// session.
        /// </summary>
        public static void InitBeforeSaveEmployeesBase()
        {
            try
            {
                // Drops the table left from an earlier run on the same session, so CREATE TABLE
                // does not fail.
                string strSQL = "EXEC sys.sp_MSdroptemptable @tname = '#UPDEmpBaseIn'";
                Db.SetCommand(strSQL).ExecuteNonQuery();
                // Every value column is nullable VARCHAR(500), so any conversion to numbers
                // happens after staging. The isNotValid flag starts at 0.
                strSQL = " CREATE TABLE #UPDEmpBaseIn(" +
                                "Sector_id INT NOT NULL, " +
                                "Period_id INT NOT NULL, " +
                                "ActiveFrom VARCHAR(500) NULL, " +
                                "WorkSchema VARCHAR(500) NULL, " +
                                "Salary1 VARCHAR(500) NULL, " +
                                "ConstPart_sum VARCHAR(500) NULL, " +
                                "Amortization_norm VARCHAR(500) NULL, " +
                                "MileagePerMonth_fact VARCHAR(500) NULL, " +
                                "FuelConsumption_norm VARCHAR(500) NULL, " +
                                "Fuel_price VARCHAR(500) NULL, " +
                                "PublicTrCompensation_val VARCHAR(500) NULL, " +
                                "ConnectionCompensation_val VARCHAR(500) NULL, " +
                                "ConnectionTabletCompensation_val VARCHAR(500) NULL, " +
                                "FoodCompensation_val VARCHAR(500) NULL, " +
                                "StationeryCompensation_val VARCHAR(500) NULL, " +
                                "WorkDays_total VARCHAR(500) NULL, " +
                                "WorkedDays_num VARCHAR(500) NULL, " +
                                "AddCompensation VARCHAR(500) NULL, " +
                                "VariablePartClosingPerc_fact VARCHAR(500) NULL, " +
                                "CorrectVarPartPrevP_sum VARCHAR(500) NULL, " +
                                "Comment VARCHAR(500) NULL, " +
                                "Status VARCHAR(500) NULL, " +
                                "isNotValid BIT NOT NULL DEFAULT(0)" +
                                ")";
                Db.SetCommand(strSQL).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        #endregion

        public static void RecalcEmployeesBase(int periodId)
        {
            try
            {
                // The period id is written into the call text. isFullRecalc is 0 and debug is
                // NULL.
                string strSQL = "EXEC AP.ReloadEmployeesBase @Period_id = " + periodId + ", @isFullRecalc = 0, @debug = NULL ";
                Db.SetCommand(strSQL).ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message);
            }
        }

        #region LimitsOfSpends
        /// <summary>
        /// Returns the id of the limit with status 2 for the period and value code whose value
        /// equals the given number.
        /// </summary>
        public static long GetIdLimitsFromValue(int periodId, string valueCode, int value)
        {            
           string strSQL = "SELECT clos.limits_id " +
                            "FROM AP.CS_LimitsOfSpends AS clos WITH (NOLOCK) " +
                            "WHERE clos.period_id = " + periodId + "AND " +
                            "clos.value_code = @value_code AND " +
                            "clos.value = " + value + "" +
                            "AND clos.Status = 2";
            // Only the value code is a real parameter. A null code is sent as an empty string.
            return Db.SetCommand(strSQL, Db.Parameter("@value_code", valueCode ?? string.Empty)).ExecuteScalar<long>();
        }
        #endregion

        #region Overall expenses forecast

        public static DataTable GetCostForecast(int periodId, decimal bonusPersent, String regionIdLst)
        {
           // The bonus percentage goes to the procedure as a decimal, together with the period and
           // region list.
           DataTable dt = Db.SetSpCommand("AP.GetCostForecast",
                 Db.Parameter("@period_id", periodId), Db.Parameter("@bonusPersent", bonusPersent), Db.Parameter("@RegionIdLst", regionIdLst)).ExecuteDataTable();
            return dt;
        }
        #endregion

        #region Overall facila expenses

        public static DataTable GetCostFact(int periodId, String regionIdLst)
        {
            DataTable dt = Db.SetSpCommand("AP.GetCostFact",
                 Db.Parameter("@period_id", periodId), Db.Parameter("@RegionIdLst", regionIdLst)).ExecuteDataTable();
            return dt;
        }

        #endregion
        
        /// <summary>
        /// Sends the status as text exactly as the caller gives it.
        /// </summary>
        public static void EditPeriodStatus(int periodId, String status)
        {
            Db.SetSpCommand("AP.EditPeriodStatus",
               Db.Parameter("@period_id", periodId), Db.Parameter("@Status", status)).ExecuteNonQuery();
        }

        /// <summary>
        /// Turns null or empty text into DBNull so that the column gets SQL NULL instead of an
        /// empty string.
        /// </summary>
        private static object TextOrNull(string value)
        {
            return string.IsNullOrEmpty(value) ? DBNull.Value : (object)value;
        }
    }
}
