/*
 * Wraps the budget-management stored procedures in one static class that report code calls for
 * lookups, tree and initiative data, and updates. Activity, year and channel lists are loaded on
 * first read and kept in static fields for the life of the process. Regions, mappings and MACO
 * data are queried again on every call. Each query returns the first table of the resulting
 * DataSet, or null when no table comes back. Update methods turn integer id arrays into
 * comma-separated strings through ArrayToList before sending them as procedure parameters.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.DataAccess;
using SyraRix.Reports.BudgetManagement.DataAccess.DataSets;
using SyraRix.Reports.BudgetManagement.Utility;

namespace SyraRix.Reports.BudgetManagement.DataAccess
{
    internal static class DataProvider
    {
        /// <summary>
        /// Reads the userLevel field directly, not the UserLevel property, so this stays false
        /// until UserLevel has been read at least once: a null field compared with M2 gives false.
        /// </summary>
        internal static bool IsLDB => userLevel == UserLevelType.M2;

        /// <summary>
        /// Always false, so GetAreaAndStaffTree and GetInitiatives always send CurDate as DBNull
        /// and parameters.CurrentDate never reaches the database.
        /// </summary>
        public static bool IsDebug
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Not cached: every read runs the procedure again.
        /// </summary>
        public static int AccessLevel
        {
            get { return ConvertEx.ToInt(DataAccessLayer.ExecuteScalarStoredProcedure("spDW_BM_GetAccessLevel")); }
        }

        internal static UserLevelType UserLevel
        {
            get
            {
                // The level is fetched once per process; after the first successful read the
                // cached value is returned and the procedure is not called again.
                if (!userLevel.HasValue)
                {
                    userLevel = (UserLevelType)ConvertEx.ToInt(DataAccessLayer.ExecuteScalarStoredProcedure("spDW_GetUserLevel"));
                }
                return userLevel ?? UserLevelType.Unknown;
            }
        }

        /// <summary>
        /// Gives the null-id "all channels" row in ChannelsList a concrete key. Because
        /// GetAreaAndStaffTree sends Chanel_ID only when Channel &gt; 0, choosing this row (-1)
        /// sends DBNull.
        /// </summary>
        private const int ALL_CHANNELS_ID = -1;

        private static UserLevelType? userLevel;

        private static DataTable activityList;
        public static DataTable ActivityList
        {
            get
            {
                // Only a non-null table is effectively cached: if the procedure returns no table,
                // activityList stays null and the next read queries again. The same holds for
                // YearsList.
                if (activityList == null)
                {
                    DataTable tbl = null;
                    DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetActivityList");
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        tbl = ds.Tables[0];
                    }
                    activityList = tbl;
                }
                return activityList;
            }
        }

        private static DataTable yearsList;
        public static DataTable YearsList
        {
            get
            {
                if (yearsList == null)
                {
                    DataTable tbl = null;
                    // UserLogin is always sent as DBNull, here and in the other calls that take
                    // it.
                    DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetYear", new SqlParameter("UserLogin", DBNull.Value));
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        tbl = ds.Tables[0];
                    }
                    yearsList = tbl;
                }
                return yearsList;
            }
        }

        private static DataTable channelsList;
        public static DataTable ChannelsList
        {
            get
            {
                if (channelsList == null)
                {
                    DataTable tbl = null;
                    DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_ChanelTypeList");
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        tbl = ds.Tables[0];
                    }
                    // Rows whose ChanelType_id is null are changed in place in the cached table,
                    // so every later caller sees -1 and the localized Resource.AllChannels label
                    // instead of a null row.
                    foreach (DataRow row in tbl.Rows)
                    {
                        if (row.IsNull("ChanelType_id"))
                        {
                            row["ChanelType_id"] = ALL_CHANNELS_ID;
                            row["ChanelType"] = Resource.AllChannels;
                        }
                    }

                    channelsList = tbl;
                }

                return channelsList;
            }
        }

        /// <summary>
        /// Channel is forwarded only when positive: Channel 3 sends 3, while 0 or the all-channels
        /// id -1 sends DBNull.
        /// </summary>
        public static DataTable GetAreaAndStaffTree(BudgetParameters parameters)
        {
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetAreaAndStaffTree",
                                                                new SqlParameter("Activity_Type", parameters.ActivityType),
                                                                new SqlParameter("Year", parameters.Year),
                                                                new SqlParameter("UserLogin", DBNull.Value),
                                                                new SqlParameter("Chanel_ID", parameters.Channel > 0 ? (object)parameters.Channel : DBNull.Value),
                                                                new SqlParameter("CurDate",  IsDebug ? (object)parameters.CurrentDate : DBNull.Value));
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// Follows the GetAreaAndStaffTree pattern, but without a channel filter.
        /// </summary>
        public static DataTable GetInitiatives(BudgetParameters parameters)
        {
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetInitiativesList",
                                                                new SqlParameter("Activity_Type", parameters.ActivityType),
                                                                new SqlParameter("Year", parameters.Year),
                                                                new SqlParameter("UserLogin", DBNull.Value),
                                                                new SqlParameter("CurDate", IsDebug ? (object)parameters.CurrentDate : DBNull.Value));
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// Not cached: each read of this property runs the territory procedure again.
        /// </summary>
        public static DataTable AvailableRegions
        {
            get
            {
                DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetTerritoryList", new SqlParameter("UserLogin", DBNull.Value));
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                return null;
            }
        }

        public static void UpdateInitiatives(BudgetParameters parameters, int[] checkedInitiativeIds, int[] uncheckedInitiativeIds)
        {
            // Skips the database call only when both arrays are empty. If just one is empty,
            // ArrayToList turns it into an empty string and the procedure still runs.
            if (checkedInitiativeIds.Length == 0 && uncheckedInitiativeIds.Length == 0)
            {
                return;
            }
            // Checked ids go to ID_ON_LIST and unchecked ids to ID_OFF_LIST, both as
            // comma-separated strings for the given year and activity type.
            DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_BM_SetIsBudget",
                                                           new SqlParameter("Year", parameters.Year),
                                                           new SqlParameter("Activity_Type", parameters.ActivityType),
                                                           new SqlParameter("ID_ON_LIST", ArrayToList(checkedInitiativeIds)),
                                                           new SqlParameter("ID_OFF_LIST", ArrayToList(uncheckedInitiativeIds)));
        }

        public static void MoveBudgetInWork(BudgetParameters parameters, int[] initiativeIds)
        {
            // With no ids, nothing is sent to the database.
            if (initiativeIds.Length == 0)
            {
                return;
            }
            DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_BM_SetBudgetInWork",
                                                           new SqlParameter("Year", parameters.Year),
                                                           new SqlParameter("Activity_Type", parameters.ActivityType),
                                                           new SqlParameter("ID_LIST", ArrayToList(initiativeIds)));
        }

        /// <summary>
        /// Builds the comma-separated id string that the update procedures expect.
        /// </summary>
        private static string ArrayToList(IEnumerable<int> ids)
        {
            StringBuilder sb = new StringBuilder();
            foreach (int id in ids)
            {
                // Appends a comma after each id, so {5, 12, 7} first becomes "5,12,7,".
                sb.AppendFormat("{0}{1}", id, ",");
            }
            // Removes the one trailing separator to give "5,12,7". For an empty sequence the
            // builder is empty and string.Empty is returned, so no Substring runs on a zero
            // length.
            string result = sb.Length == 0 ? string.Empty : sb.ToString(0, sb.Length - ",".Length);
            return result;
        }

        /// <summary>
        /// Not cached: each read runs the procedure again and returns a new table, or null.
        /// </summary>
        public static DataTable RegionMapping
        {
            get
            {
                DataTable tbl = null;
                DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetRegionMapping");
                if (ds != null && ds.Tables.Count > 0)
                {
                    tbl = ds.Tables[0];
                }
                return tbl;
            }
        }

        /// <summary>
        /// Like RegionMapping, this is re-queried on every read.
        /// </summary>
        public static DataTable SKUMapping
        {
            get
            {
                DataTable tbl = null;
                DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetSKUMapping");
                if (ds != null && ds.Tables.Count > 0)
                {
                    tbl = ds.Tables[0];
                }
                return tbl;
            }
        }

        public static DataTable GetMACO(BudgetParameters parameters)
        {
            // The budget year goes to the procedure parameter named Dt_Year.
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetMACO",
                                                                new SqlParameter("Dt_Year", parameters.Year));
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        public static void UpdateMACO(BudgetParameters parameters, DataSets.ImportedData.DataRow row)
        {
            // Each nullable value is tested with its Is…Null method before its property is read,
            // so an empty cell is sent as DBNull. Total is sent as LE and columns _1 to _12 as M1
            // to M12. Region_id, Product_Id and the year are passed without null checks, together
            // with the budget values.
            DataAccessLayer.ExecuteNonQueryStoredProcedure(
                    "spDW_BM_UpdateMACO",
                    new SqlParameter("LE", row.IsTotalNull() ? DBNull.Value : (object)row.Total),
                    new SqlParameter("BUDGET", row.IsBUDGETNull() ? DBNull.Value : (object)row.BUDGET),
                    new SqlParameter("M1", row.Is_1Null() ? DBNull.Value : (object)row._1),
                    new SqlParameter("M2", row.Is_2Null() ? DBNull.Value : (object)row._2),
                    new SqlParameter("M3", row.Is_3Null() ? DBNull.Value : (object)row._3),
                    new SqlParameter("M4", row.Is_4Null() ? DBNull.Value : (object)row._4),
                    new SqlParameter("M5", row.Is_5Null() ? DBNull.Value : (object)row._5),
                    new SqlParameter("M6", row.Is_6Null() ? DBNull.Value : (object)row._6),
                    new SqlParameter("M7", row.Is_7Null() ? DBNull.Value : (object)row._7),
                    new SqlParameter("M8", row.Is_8Null() ? DBNull.Value : (object)row._8),
                    new SqlParameter("M9", row.Is_9Null() ? DBNull.Value : (object)row._9),
                    new SqlParameter("M10", row.Is_10Null() ? DBNull.Value : (object)row._10),
                    new SqlParameter("M11", row.Is_11Null() ? DBNull.Value : (object)row._11),
                    new SqlParameter("M12", row.Is_12Null() ? DBNull.Value : (object)row._12),
                    new SqlParameter("Region_id", row.Region_id),
                    new SqlParameter("Product_Id", row.Product_Id),
                    new SqlParameter("Dt_Year", parameters.Year));
        }
    }
}
