/*
 * Wraps the stored procedure calls behind an average-SKU report. Each method builds named
 * SqlParameters from the constant names below, passes them to DataAccessLayer and returns the
 * first result table, or null when no table comes back. The user level and the packages table are
 * cached in static fields, so they are fetched at most once per successful load and shared by
 * every caller. GetUpdateData and UpdateData do nothing unless DataAccessLayer.IsLDB is true.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.AverageSKU
{
    internal static class DataAccessProvider
    {
        private static readonly String SP_GET_USER_LEVEL = "spDW_GetUserLevel";
        /// <summary>
        /// Unknown doubles as the "not loaded yet" marker, so a level that really is Unknown can't
        /// be told apart from an empty cache.
        /// </summary>
        private static UserLevel userLevel = UserLevel.Unknown;

        private static readonly String SP_GET_PERSONNEL = "spDW_AvrSKU_GET_Personal";
        private static readonly String SP_GET_PERSONNEL_PARAM1 = "LowLevel";
        private static readonly String SP_GET_PERSONNEL_PARAM2 = "Channel";
        private static readonly String SP_GET_PERSONNEL_PARAM3 = "UserLogin";

        private static readonly String SP_GET_PACKAGES = "spDW_AvrSKU_GET_Packages";

        private static readonly String SP_GET_PRODUCTS = "spDW_AvrSKU_GET_Products";
        private static readonly String SP_GET_PRODUCTS_PARAM1 = "ProductIdList";

        private static readonly String SP_GET_REPORT_DATA = "spDW_AverageSKU";
        private static readonly String SP_GET_REPORT_DATA_PARAM1 = "DateFrom";
        private static readonly String SP_GET_REPORT_DATA_PARAM2 = "DateTo";
        private static readonly String SP_GET_REPORT_DATA_PARAM3 = "LowestLevel";
        private static readonly String SP_GET_REPORT_DATA_PARAM4 = "PersonnelIdList";
        private static readonly String SP_GET_REPORT_DATA_PARAM5 = "UseMinShipment";
        private static readonly String SP_GET_REPORT_DATA_PARAM6 = "ProductIdList";

        public const String SP_GET_UPDATE_TIME = "spDW_M_OffTrade_Get_UpdateTime";
        public const String SP_GET_UPDATE_TIME_PRM_1 = "Date";
        public const String SP_GET_UPDATE_TIME_FLD_PREF_VALUE = "PrefValue";

        public const String SP_RECALCULATE_DATA = "sp_DW_Visits_With_Invoices_Update";
        public const String SP_RECALCULATE_DATA_PRM_1 = "isFullUpdate";

        // Data.
        private static DataTable packages;

        // Public members.
        public static String ReportCaption { get; set; }

        internal static UserLevel GetUserLevel()
        {
            // A null scalar leaves the field at Unknown, so the next call asks the database again
            // instead of caching the failure.
            if (userLevel == UserLevel.Unknown)
            {
                object level = DataAccessLayer.ExecuteScalarStoredProcedure(SP_GET_USER_LEVEL);
                userLevel = (level == null) ? UserLevel.Unknown : (UserLevel)level;
            }

            return userLevel;
        }

        internal static DataTable GetPersonnel(int lowLevel, int channel, string userLogin)
        {
            // A null or empty login is sent as DBNull, so the procedure sees SQL NULL rather than
            // an empty string.
            DataSet data = DataAccessLayer.ExecuteStoredProcedure(SP_GET_PERSONNEL,
                new SqlParameter(SP_GET_PERSONNEL_PARAM1, lowLevel),
                new SqlParameter(SP_GET_PERSONNEL_PARAM2, channel),
                new SqlParameter(SP_GET_PERSONNEL_PARAM3, String.IsNullOrEmpty(userLogin) ? (object)DBNull.Value : userLogin));

            // Callers must handle null here, which covers both a null DataSet and a DataSet with
            // no tables.
            if (data != null && data.Tables.Count > 0)
            {
                return data.Tables[0];
            }
            return null;
        }

        internal static DataTable GetPackages()
        {
            // Once loaded, the same DataTable instance goes to every caller, so a change made by
            // one caller is seen by all. If the procedure returns no table, the field stays null
            // and the next call retries.
            if (packages == null)
            {
                DataSet data = DataAccessLayer.ExecuteStoredProcedure(SP_GET_PACKAGES);

                if (data != null && data.Tables.Count > 0)
                {
                    packages = data.Tables[0];
                }
            }
            return packages;
        }

        internal static DataTable GetProducts(String productIds)
        {
            // Null or empty input is rejected before any database round trip.
            if (String.IsNullOrEmpty(productIds))
            {
                throw new ArgumentException("String of concatenated productIds is required.'");
            }

            DataSet data = DataAccessLayer.ExecuteStoredProcedure(SP_GET_PRODUCTS,
                new SqlParameter(SP_GET_PRODUCTS_PARAM1, productIds));

            if (data != null && data.Tables.Count > 0)
            {
                return data.Tables[0];
            }

            return null;
        }

        internal static DataTable GetReport(DateTime periodStart, DateTime periodEnd, UserLevel lowestUserLevel,
            string personnelIdList, bool useMinimalShipment, string productIdList)
        {
            // Unlike GetPersonnel, the string lists are passed as given and are not swapped for
            // DBNull.
            DataSet data = DataAccessLayer.ExecuteStoredProcedure(SP_GET_REPORT_DATA,
                new SqlParameter(SP_GET_REPORT_DATA_PARAM1, periodStart),
                new SqlParameter(SP_GET_REPORT_DATA_PARAM2, periodEnd),
                new SqlParameter(SP_GET_REPORT_DATA_PARAM3, lowestUserLevel),
                new SqlParameter(SP_GET_REPORT_DATA_PARAM4, personnelIdList),
                new SqlParameter(SP_GET_REPORT_DATA_PARAM5, useMinimalShipment),
                new SqlParameter(SP_GET_REPORT_DATA_PARAM6, productIdList));

            if (data != null && data.Tables.Count > 0)
            {
                return data.Tables[0];
            }

            return null;
        }

        public static DataTable GetUpdateData(DateTime now)
        {
            // Returning null here means callers can't tell "not IsLDB" apart from "no update
            // table".
            if (!DataAccessLayer.IsLDB)
            {
                return null;
            }

            DataSet data = DataAccessLayer.ExecuteStoredProcedure(SP_GET_UPDATE_TIME,
                new SqlParameter(SP_GET_UPDATE_TIME_PRM_1, now));

            // Only the table count is checked here, and the method returns the first table, or
            // null when there is none.
            return (data.Tables.Count > 0) ? data.Tables[0] : null;
        }

        public static void UpdateData()
        {
            if (!DataAccessLayer.IsLDB)
            {
                return;
            }

            // The byte 1 requests a full update rather than a partial one, and any result set is
            // discarded.
            DataAccessLayer.ExecuteStoredProcedure(SP_RECALCULATE_DATA,
                new SqlParameter(SP_RECALCULATE_DATA_PRM_1, (byte)1)); // isFullUpdate
        }

    }
}
