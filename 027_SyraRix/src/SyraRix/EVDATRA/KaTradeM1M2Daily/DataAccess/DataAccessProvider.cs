namespace SyraRix.EVDATRA.KaTradeM1M2Daily.DataAccess
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using BLToolkit.Data;
    using Ixvonex.Reports.DataAccess;

    /// <summary>
    /// Represents the access to the data.
    /// </summary>
    internal static class DataAccessProvider
    {
        /// <summary>
        /// Database manager instance.
        /// </summary>
        private static DbManager _db;

        /// <summary>
        ///  Gets database manager instance.
        /// </summary>
        private static DbManager Db
        {
            // Every command in this class goes through this getter. It builds the shared DbManager
            // on first use. It also rebuilds it when the host connection string no longer contains
            // the string of the current connection, so a changed host connection takes effect on
            // the next access.
            get
            {
                if (_db == null)
                {
                    // initialization
                    DbManager.DefaultConfiguration = string.Empty;
                    // The default configuration name is cleared first so that the parameterless
                    // DbManager below picks up the connection string registered here.
                    DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
                    _db = new DbManager();

                    // set command timeout from 00:30 (30 sec. by default) to 00:15.00 (15 min.)
                    _db.Command.CommandTimeout = 900;
                }
                else if (!HostConfiguration.DBSqlConnection.Contains(_db.Connection.ConnectionString))
                {
                    // The old manager is closed before it is replaced, so its connection is not
                    // left open.
                    _db.Close();

                    // reinitialization
                    DbManager.DefaultConfiguration = string.Empty;
                    DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
                    _db = new DbManager();

                    // set command timeout from 00:30 (30 sec. by default) to 00:15.00 (15 min.)
                    _db.Command.CommandTimeout = 900;
                }

                return _db;
            }
        }

        /// <summary>
        /// Loads the list of all M2s.
        /// </summary>
        public static DataTable AllM2
        {
            get
            {
                // Passing DBNull for SPV_id asks for the M2 list without restricting it to a
                // parent supervisor.
                return Db.SetSpCommand(
                    "spDW_M_KaTrade_OR_GetListM",
                    Db.Parameter("MType", "M2"),
                    Db.Parameter("SPV_id", DBNull.Value)).ExecuteDataTable();
            }
        }

        /// <summary>
        /// Gets time of the last data recalculation.
        /// </summary>
        public static string LastRecalcDate
        {
            get
            {
                // The update time comes back as a DateTime and is turned into text with the
                // current culture's format.
                return Db.SetSpCommand("spDW_M_KaTrade_Get_UpdateTime").ExecuteScalar<DateTime>().ToString();
            }
        }

        /// <summary>
        /// Recalculates the data for the month of the given date.
        /// </summary>
        /// <param name="date">Date of data recalculation.</param>
        public static void RecalculateData(DateTime date)
        {
            DateTime begDate;

            try
            {
                // The range covers the whole month of the given date. For example, any day in
                // February gives the 1st of February as the begin date and the last day of
                // February (the 28th or the 29th) as the end date.
                begDate = new DateTime(date.Year, date.Month, 1);
                DateTime endDate = begDate.AddMonths(1);
                DateTime monthEnd = endDate.AddDays(-1);

                // The end date passed is the last day of the month, not the first day of the next
                // month.
                Db.SetSpCommand(
                    "EVDATRA.PIVOT_Recalc_KA",
                    Db.Parameter("Begin_Date", begDate),
                    Db.Parameter("End_Date", monthEnd)).ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Only a SQL error with state 100 and severity class 15, found as the inner
                // exception, is wrapped into an ApplicationException that carries the server
                // message.
                if (e.InnerException is SqlException)
                {
                    var exception = (SqlException)e.InnerException;

                    if (exception.State == 100 && exception.Class == 15)
                    {
                        throw new ApplicationException(exception.Message, exception);
                    }
                }

                // Any other failure is rethrown unchanged, keeping its stack trace.
                throw;
            }
        }

        /// <summary>
        /// Gets the value, which indicates whether the build execution is allowed.
        /// </summary>
        /// <returns>The message explaining why execution is not allowed, or null if it is allowed.</returns>
        internal static string IsExecutionAllowed()
        {
            // This stays null when the procedure completes without error, which means the run is
            // allowed.
            string result = null;

            try
            {
                Db.SetSpCommand("EVDATRA.Check_Run_EVDATRA_KA_Reports").ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // The procedure refuses a run by raising state 100 with class 15. That message is
                // returned to the caller instead of thrown. Every other error still propagates.
                if (!(e.InnerException is SqlException) || ((SqlException)e.InnerException).State != 100 ||
                    ((SqlException)e.InnerException).Class != 15)
                {
                    throw;
                }

                result = e.InnerException.Message;
            }

            return result;
        }

        /// <summary>
        /// Loads the list of M1s for given M2
        /// </summary>
        /// <param name="supervisorId"> Id of the M2.</param>
        /// <returns>List of applicable M1s.</returns>
        public static DataTable GetM1ByM2(object supervisorId)
        {
            // The id is passed through as given, so DBNull or an int both reach the procedure
            // unchanged.
            return Db.SetSpCommand(
                "spDW_M_KaTrade_OR_GetListM",
                Db.Parameter("MType", "M1"),
                Db.Parameter("SPV_id", supervisorId)).ExecuteDataTable();
        }

        /// <summary>
        /// Gets the name of the distributor.
        /// </summary>
        /// <param name="supervisorId">Supervisor id.</param>
        /// <returns>Distributor name.</returns>
        public static string GetDistributorName(int supervisorId)
        {
            return Db.SetSpCommand(
                "spDW_M_OffTrade_OR_GetCustName",
                Db.Parameter("SPV_ID", supervisorId)).ExecuteScalar<string>();
        }

        public static DataTable GetWorkingDays(DateTime date)
        {
            return Db.SetSpCommand(
                "spDW_WorkingDays",
                Db.Parameter("Date", date)).ExecuteDataTable();
        }
    }
}
