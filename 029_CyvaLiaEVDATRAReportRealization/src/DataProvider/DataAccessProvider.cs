/*
 * Wraps the report's database access in static members. Most members open the shared
 * DataAccessLayer connection, run one scalar query or stored procedure, and close the connection
 * again. Regions, Dates and Channels are built on first read and kept in static fields, so later
 * reads return the same table without another query. GetExecutionData also fills StandartKPI as a
 * side effect, so that dictionary reflects the most recent successful call. RecalculateData and
 * IsExecutionAllowed treat a server error with state 100 and class 15 as an expected refusal and
 * rethrow every other failure.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ixvonex.Reports.DataAccess;
using System.Data;
using System.Data.SqlClient;
using CyvaLia.EVDATRAReportRealization.Utility;
using CyvaLia.EVDATRAReportRealization.Properties;
using Resources = CyvaLia.EVDATRAReportRealization.Properties.Resources;
//---------------------------------------------------------------------------------------------------------------

namespace CyvaLia.EVDATRAReportRealization.DataProvider
{
    internal static class DataAccessProvider
    {
        #region Constants

        /// <summary>
        /// Serves as the ID of the synthetic all-country row and as the Parent_Id of every loaded
        /// region. Together these form a two-level tree with that row as its root.
        /// </summary>
        private const int COUNTRY_PARENT_ID = -1;

        #endregion

        #region Private Variables

        /// <summary>
        /// Lazy caches for the lookup tables. Null means not yet loaded, so a load that yields no
        /// table leaves the field null and the next read queries again.
        /// </summary>
        private static DataTable regions;
        private static DataTable dates;
        private static DataTable channels;

        #endregion
        /// <summary>
        /// Not cached, so each read runs the server function for the current SQL login. The
        /// unboxing cast throws if the function returns NULL.
        /// </summary>
        internal static int UserLavel
        {
            get
            {
                int result;
                DataAccessLayer.OpenConnection();
                try
                {
                    result = (int)DataAccessLayer.ExecuteScalarQuery("SELECT dbo.fnDW_URM_GetUserLevel(SUSER_SNAME())");
                }
                finally
                {
                    DataAccessLayer.CloseConnection();
                }
                return result;
            }
        }

        internal static DataTable Regions
        {
            get
            {
                if (regions == null)
                {
                    DataTable res = null;
                    DataAccessLayer.OpenConnection();
                    try
                    {
                        DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_EVDATRA_GetRegion");

                        if (null != ds && ds.Tables.Count > 0)
                        {
                            res = ds.Tables[0];
                            // The Parent_Id column is added after loading and filled before the
                            // extra row is appended. Real regions therefore get -1, while the
                            // all-country row keeps a null parent.
                            res.Columns.Add("Parent_Id", typeof(int));
                            foreach (DataRow row in res.Rows)
                            {
                                row["Parent_Id"] = COUNTRY_PARENT_ID;
                            }

                            // Values are positional, so this assumes the procedure's first two
                            // columns are the region ID and name.
                            res.Rows.Add(new object[] { COUNTRY_PARENT_ID, Resources.Settings_AllCountry, DBNull.Value });
                        }
                        regions = res;
                    }
                    finally
                    {
                        DataAccessLayer.CloseConnection();
                    }
                }
                return regions;
            }
        }

        internal static DataTable Dates
        {
            get
            {
                // Builds a year/month tree. A year row has ID = year and a null parent. A month
                // row has ID = year*100+month and its year as parent, so March 2023 becomes ID
                // 202303 with parent 2023.
                if (dates == null)
                {
                    DataTable result = new DataTable();
                    result.Columns.Add("ID", typeof(int));
                    result.Columns.Add("Parent_Id", typeof(int));
                    result.Columns.Add("Name", typeof(string));
                    // Tables[0] is read without a check, so a result with no tables throws here. A
                    // table with no rows instead yields an empty, cached tree.
                    DataTable first =
                      DataAccessLayer.ExecuteStoredProcedure("EVDATRA.PIVOT_MONTHS_GetList").Tables[0];

                    if (first.Rows.Count > 0)
                    {
                        var years =
                            from row in first.AsEnumerable()
                            select row.Field<int>("Y");


                        // Negating the key sorts years newest first. Months within a year are
                        // sorted ascending below.
                        var years1 = years.Distinct().OrderBy(i => -1 * i);
                        foreach (var year in years1)
                        {
                            // The filter text becomes, for example, "Y = 2023", selecting that
                            // year's rows before their distinct month numbers are taken.
                            var fields = (from row in first.Select(string.Format("{0} = {1}", "Y", year))
                                          select row.Field<int>("M")).Distinct().OrderBy(i => i).ToArray();
                            if (fields.Length > 0)
                            {
                                result.Rows.Add(new object[] { year, DBNull.Value, year.ToString() });

                                foreach (var field in fields)
                                {
                                    // Month names come from the current culture, so the displayed
                                    // text depends on the machine's regional settings.
                                    string month = CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(field);
                                    result.Rows.Add(new object[] { year * 100 + field, year, month });
                                }
                            }
                        }
                    }
                    dates = result;
                    DataAccessLayer.CloseConnection();
                }
                return dates;
            }
        }

        internal static DataTable Channels
        {
            get
            {
                // If the procedure returns no table, channels stays null and the next read tries
                // again.
                if (channels == null)
                {
                    DataAccessLayer.OpenConnection();
                    try
                    {
                        DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_ChannelList");
                        if (null != ds && ds.Tables.Count > 0)
                        {
                            channels = ds.Tables[0];
                        }
                    }
                    finally
                    {
                        DataAccessLayer.CloseConnection();
                    }
                }
                return channels;
            }
        }

        internal static string DateDate
        {
            get
            {
                DataAccessLayer.OpenConnection();
                // The IF/ELSE makes the query return a single NULL when the setting row is
                // missing, instead of an empty result. Both the missing and the NULL case end as a
                // null string below.
                object result = DataAccessLayer.ExecuteScalarQuery(
                    @"IF Not EXISTS (
        SELECT ParamValue
        FROM   DW_OffTrade_ReportSettings
        WHERE  ReportName    = 'EVDATRA Pivot OFF'
               AND ParamName = 'LastDataUpdate'
       )
Select NULL
Else
        SELECT  ParamValue
        FROM   DW_OffTrade_ReportSettings
        WHERE  ReportName    = 'EVDATRA Pivot OFF'
               AND ParamName = 'LastDataUpdate'");
                DataAccessLayer.CloseConnection();
                if (null == result || result == DBNull.Value)
                    return null;
                else
                    return result.ToString();
            }
        }

        #region Internal Methods
        /// <summary>
        /// Runs the recalculation for the given date with a 3600 timeout. monthCount defaults to
        /// one month.
        /// </summary>
        internal static void RecalculateData(DateTime date, int monthCount = 1)
        {
            try
            {
                DataAccessLayer.ExecuteNonQueryStoredProcedure("dbo.spSW_ReCalculateData",
                              timeout: 3600,
                              procParams: new SqlParameter[] { new SqlParameter("RecalcDate", date), new SqlParameter("monthCount", monthCount) });
            }
            catch (Exception e)
            {
                // Only the inner exception is inspected. A state 100, class 15 server error is
                // rethrown as an ApplicationException carrying the server's message, and anything
                // else is rethrown unchanged with its stack trace.
                if (null != e.InnerException)
                    if (e.InnerException is SqlException)
                    {
                        SqlException se = (SqlException)e.InnerException;
                        if (se.State == 100 && se.Class == 15)
                            throw new ApplicationException(se.Message, se);
                    }
                throw;
            }

        }

        /// <summary>
        /// Returns null when the check procedure completes. When it raises a state 100, class 15
        /// error, the server's message is returned instead, and any other failure propagates.
        /// </summary>
        internal static string IsExecutionAllowed()
        {
            string result = null;
            try
            {
                DataAccessLayer.ExecuteNonQueryStoredProcedure("[EVDATRA].[Check_Run_EVDATRA_Reports]", timeout: 3600);
            }
            catch (Exception e)
            {
                SqlException se = e.InnerException as SqlException;
                if (se != null && se.State == 100 && se.Class == 15)
                    result = e.InnerException.Message;
                else
                    throw;
            }

            return result;
        }

        /// <summary>
        /// The months are joined with the Utility ToString(",") extension into one parameter. The
        /// whole DataSet is returned, including a null one from the procedure.
        /// </summary>
        internal static DataSet GetRecommendedPriceData(int staffLevelId, int staffId, IEnumerable<int> month, object typeOfPersonal)
        {
            DataSet ds;
            DataAccessLayer.OpenConnection();
            try
            {
                // The connection is closed in the finally block even if the procedure throws.
                ds = DataAccessLayer.ExecuteStoredProcedure(
                    "EVDATRA.RecommendedPrice",
                    new SqlParameter("StaffLevel_ID", staffLevelId),
                    new SqlParameter("ID", staffId),
                    new SqlParameter("Months", month.ToString(",")),
                    new SqlParameter("Is_Merch", typeOfPersonal));
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return ds;
        }

        internal static DataTable GetExecutionData(int staffLevelId, int staffId, IEnumerable<int> month, object typeOfPersonal,int channelType, int standardChannelType)
        {
            DataAccessLayer.OpenConnection();

            DataSet ds = DataAccessLayer.ExecuteStoredProcedure(
                "EVDATRA.Page1",
                new SqlParameter("StaffLevel_ID", staffLevelId),
                new SqlParameter("ID", staffId),
                new SqlParameter("Months", month.ToString(",")),
                new SqlParameter("Is_Merch", typeOfPersonal),
                new SqlParameter("ChanelType_ID", channelType),
                new SqlParameter("KPIChanelType_ID", standardChannelType)
                );
            // The connection is closed on both the success and the empty-result path.
            if (ds != null && ds.Tables.Count > 0)
            {
                DataTable result = ds.Tables[0];
                // Selects rows whose IS_OffTradeAchivements flag is true and whose Standart value
                // is NOT LIKE their own KPIName, meaning rows where a standard refers to a
                // different KPI.
                var dups = result.Select(string.Format("[{0}] AND [{1}] NOT LIKE [{2}]", "IS_OffTradeAchivements", "Standart", "KPIName"));
                var group = dups.GroupBy(row => row["Standart"]);
                // Maps each Standart to its distinct KPI names. For example, rows (A,x), (A,y),
                // (A,x) give A → [x, y]. The property is replaced only when tables are returned;
                // otherwise it keeps its previous value.
                StandartKPI = group.ToDictionary(item => item.Key.ToString(),item=>item.Select(row=>row["KPIName"].ToString()).Distinct().ToList());
                DataAccessLayer.CloseConnection();
                return result;
            }
            else
                DataAccessLayer.CloseConnection();

            return null;
        }

        internal static DataTable GetTTBaseData(int staffLevelId, int staffId, IEnumerable<int> month, object typeOfPersonal, int channelType)
        {
            DataSet ds;
            DataAccessLayer.OpenConnection();
            try
            {
                ds = DataAccessLayer.ExecuteStoredProcedure("EVDATRA.GetTTBase",
                    new SqlParameter("StaffLevel_ID", staffLevelId),
                    new SqlParameter("ID", staffId),
                    new SqlParameter("Months", month.ToString(",")),
                    new SqlParameter("Is_Merch", typeOfPersonal),
                    new SqlParameter("ChanelType_ID", channelType));
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }

            // Unlike GetKPIDescriptions, there is no null or count check here, so a missing result
            // surfaces as an exception rather than a null table.
            return ds.Tables[0];
        }
        #endregion

        #region Static Methods
        /// <summary>
        /// Maps the last-visit flag to one of two localized captions.
        /// </summary>
        internal static string GetLastVisitDescription(bool isLastVisit)
        {
            return (isLastVisit == false) ? 
                Resources.Execution_LastVisit_false : 
                Resources.Execution_LastVisit_true;
        }

        /// <summary>
        /// Stays null until GetExecutionData first returns tables.
        /// </summary>
        public static Dictionary<string, List<string>> StandartKPI { get; private set; }
        #endregion

        internal static DataTable GetKPIDescriptions(int channelType)
        {
            DataSet ds;
            DataAccessLayer.OpenConnection();
            try
            {
                ds = DataAccessLayer.ExecuteStoredProcedure("EVDATRA.KPI_Descriptions_GetList",
                    new SqlParameter("ChannelType_ID", channelType));
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }

            // Returns null rather than throwing when the procedure yields no tables.
            if (ds != null && ds.Tables.Count > 0)
                return ds.Tables[0];

            return null;
        }
    }
}
