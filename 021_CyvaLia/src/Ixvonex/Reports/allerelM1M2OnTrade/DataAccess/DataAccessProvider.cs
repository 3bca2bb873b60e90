/*
 * Wraps the stored procedures this report uses, each call opening the shared DataAccessLayer
 * connection and closing it in a finally block so the connection is released even when the
 * procedure throws. Lookups return the first table of the result set; the distributor name is
 * cached in a static field after the first successful read. SaveDailyPlan temporarily points the
 * layer at the LDB catalog and restores the default connection string afterwards, so calls made in
 * between use the altered connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using CreateConnection;

namespace Ixvonex.Reports.allerelM1M2OnTrade.DataAccess
{
    /// <summary>
    /// Провайдер для отчета. Работает с БД.
    /// </summary>
    static class DataAccessProvider
    {
        /// <summary>
        /// Cache for DistributorName; an empty value means not yet loaded, so a query that returns
        /// no rows is repeated on the next access.
        /// </summary>
        private static string distributorName = "";

        /// <summary>
        /// Получает список всех начальников
        /// </summary>
        public static DataTable AllM2
        {
            get
            {
                // Runs the procedure with a single ReportId parameter of 100.
                return GetTable("spDW_SupervisorsGetList", "ReportId", 100);
            }
        }

        /// <summary>
        /// Получраает список всех мерчендайзеров
        /// </summary>
        public static DataTable AllM1
        {
            get
            {
                DataTable result = null;
                DataAccessLayer.OpenConnection();
                try
                {
                    // Both filters are passed as DBNull, unlike GetMerchesBySupervisor, which sets
                    // them.
                    DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(
                        "spDW_M1M2_getMerch",
                            new SqlParameter[] { 
                                new SqlParameter("@Supervisor_id", DBNull.Value),
                                new SqlParameter("@entityType", DBNull.Value)
                    });
                    // Returns null when the procedure yields no data set or no tables.
                    if (dataSet != null && dataSet.Tables.Count > 0)
                        result = dataSet.Tables[0];
                }
                finally
                {
                    DataAccessLayer.CloseConnection();
                }
                return result;
            }
        }

        /// <summary>
        /// имя Дистрибьютора
        /// </summary>
        public static string DistributorName
        {
            get
            {
                // Queried only while the cache is empty.
                if (String.IsNullOrEmpty(distributorName))
                {
                    Ixvonex.Reports.DataAccess.DataAccessLayer.OpenConnection();
                    try
                    {
                        DataSet ds = Ixvonex.Reports.DataAccess.DataAccessLayer.ExecuteStoredProcedure("spDW_M_GetDistributorName",
                            new SqlParameter[0]);
                        if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows.Count > 0)
                        {
                            // Only the first row's DISTR_NAME is read.
                            distributorName = (String)ds.Tables[0].Rows[0]["DISTR_NAME"];
                        }
                    }
                    finally
                    {
                        Ixvonex.Reports.DataAccess.DataAccessLayer.CloseConnection();
                    }
                }

                return distributorName;
            }
        }

        /// <summary>
        /// Получает список мерчендайзеров, подчиненных М2-ому
        /// </summary>
        /// <param name="supervisorId">id начальника</param>
        /// <returns>таблица с мерчендайзерами</returns>
        public static DataTable GetMerchesBySupervisor(object supervisorId)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                // Entity type 2 is passed with the supervisor id.
                DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(
                    "spDW_M1M2_getMerch",
                        new SqlParameter[] { 
                            new SqlParameter("@Supervisor_id", supervisorId),
                            new SqlParameter("@entityType", 2)
                });
                if (dataSet != null && dataSet.Tables.Count > 0)
                    result = dataSet.Tables[0];
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Получает количество рабочих дней
        /// </summary>
        /// <param name="date">дата</param>
        /// <returns>Таблица с количеством рабочих дней</returns>
        public static DataTable GetWorkingDays(DateTime date)
        {
            // Uses GetTable, so the connection handling and first-table result match the other
            // single-parameter lookups.
            return GetTable("spDW_OnWorkingDays", "Date", date);
        }

        /// <summary>
        /// Получает значения обновлённых данных
        /// </summary>
        /// <param name="date">дата</param>
        /// <returns>Таблица obновлённых данных</returns>
        public static DataTable GetUpdateDAta(DateTime date)
        {
            return GetTable("spDW_M_OffTrade_Get_UpdateTime", "Date", date);
        }

        /// <summary>
        /// Пересчитывает данные отчета
        /// </summary>
        /// <param name="date">дата</param>
        /// <param name="monthCount">всличество месяцев считать данные за</param>
        public static void RecalculateData(DateTime date, int monthCount = 1)
        {
            try
            {
                // Passes 3600 as the call's timeout argument; the date and month count go in as
                // RecalcDate and monthCount.
                DataAccessLayer.ExecuteNonQueryStoredProcedure(
                    "dbo.spSW_ReCalculateData", 3600,
                        new SqlParameter[] {
                                new SqlParameter("RecalcDate", date),
                                new SqlParameter("monthCount", monthCount)
                });
            }
            catch (Exception ex)
            {
                // The SQL error is looked for in the inner exception.
                SqlException sqlEx = ex.InnerException as SqlException;
                if (sqlEx != null)
                {
                    // An SQL error with state 100 and severity class 15 is rethrown as an
                    // ApplicationException carrying the SQL message; any other failure is rethrown
                    // unchanged by the bare throw, keeping its stack trace.
                    if (sqlEx.State == 100 && sqlEx.Class == 15)
                        throw new ApplicationException(sqlEx.Message, sqlEx);
                }
                throw;
            }
        }

        /// <summary>
        /// Сохраняет дневной план
        /// </summary>
        /// <param name="date">Дата</param>
        /// <param name="svId">ID начальника</param>
        public static void SaveDailyPlan(DateTime date, int svId)
        {
            CreateConnection.ConnectionToSWDB_V35 con = new CreateConnection.ConnectionToSWDB_V35();
            // Copies the connection string from ConnectionToSWDB_V35 and changes only its catalog,
            // so server and credentials stay the same.
            SqlConnectionStringBuilder sb = new SqlConnectionStringBuilder(con.Connection.ConnectionString);
            sb.InitialCatalog = "LDB";
            DataAccessLayer.SetConnectionString(sb.ConnectionString);
            DataAccessLayer.OpenConnection();

            try
            {
                DataAccessLayer.ExecuteNonQueryStoredProcedure(
                "spDW_M1_DailyPlanRecalc",
                    new SqlParameter[] {
                        new SqlParameter("ReportDate", date),
                        new SqlParameter("svID", svId),
                        new SqlParameter("ReportID", 1)
                });
            }
            finally
            {
                // Closing comes before restoring the default string, so the connection opened on
                // LDB is the one closed.
                DataAccessLayer.CloseConnection();
                DataAccessLayer.SetConnectionStringToDefault();
            }
        }

        /// <summary>
        /// Получает таблицу
        /// </summary>
        /// <param name="procName">имя процедуры</param>
        /// <param name="sqlParam">SQLпараметр</param>
        /// <param name="value">значение</param>
        /// <returns>таблица</returns>
        private static DataTable GetTable(string procName, string sqlParam, object value)
        {
            try
            {
                DataAccessLayer.OpenConnection();
                // Returns the first table of the result; the connection is closed in the finally
                // block even though the return happens inside try.
                return DataAccessLayer.ExecuteStoredProcedure(procName,
                    new SqlParameter[] { new SqlParameter(sqlParam, value) }).Tables[0];
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }
    }
}
