/*
 * Wraps the report's stored procedures behind static calls to DataAccessLayer: lookups, reading
 * and writing the action plan summary, the access level for a date and the staff tree. Readers
 * take the first table of the returned DataSet and give null when there is none. The properties
 * run their procedure again on every get, with no caching.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports.IPTRA
{
    /// <summary>
    /// Members which provide data from the Data Source
    /// </summary>
    internal static class DataProvider
    {
        /// <summary>
        /// Returns null without querying when the list is null or empty, and null when the result
        /// has no tables or its first table has no columns. Otherwise the first column becomes the
        /// primary key, so rows can be looked up with Rows.Find by that column.
        /// </summary>
        public static DataTable GetActionPlanTable(List<SqlParameter> list)
        {
            if (list != null && list.Count > 0)
            {
                DataSet tempData =
                    DataAccessLayer.ExecuteStoredProcedure("spDW_IPTRA_GetActionPlanSummary", list.ToArray());
                if (tempData.Tables.Count > 0 && tempData.Tables[0].Columns.Count > 0)
                {
                    DataTable result = tempData.Tables[0];
                    result.PrimaryKey = new DataColumn[] { result.Columns[0] };
                    return result;
                }

            }
            return null;
        }

        public static AccessLevel GetAccessLevel(DateTime date)
        {
            return
                (AccessLevel)
                    DataAccessLayer.ExecuteScalarStoredProcedure("spDW_IPTRA_GetAccessLevel",
                                                                 new SqlParameter("@Date", date));
        }

        public static DataTable M2ListLookUp(int reportId)
        {
            DataSet Source = DataAccessLayer.ExecuteStoredProcedure("spDW_SupervisorsGetList",
                                                    new SqlParameter("@ReportId", reportId));
            if (Source.Tables.Count > 0)
            {
                return Source.Tables[0];
            } 
            return null;
        }

        public static DataTable ActionListLookUp
        {
            get
            {
                DataSet Source = DataAccessLayer.ExecuteStoredProcedure("spDW_IPTRA_GetActionList");
                if (Source.Tables.Count > 0)
                    return Source.Tables[0];
                return null;

            }
        }

        public static DataTable StatusListLookUp
        {
            get
            {
                DataSet Source = DataAccessLayer.ExecuteStoredProcedure("spDW_IPTRA_GetStatusList");
                if (Source.Tables.Count > 0)
                    return Source.Tables[0];
                return null;

            }
        }

        public static DataTable ReallocationPOCTable
        {
            get
            {
                DataSet Source = DataAccessLayer.ExecuteStoredProcedure("spDW_IPTRA_GetReallocationPOCList");
                if (Source.Tables.Count > 0)
                    return Source.Tables[0];
                return null;
            }
        }

        /// <summary>
        /// A null list skips the call, but an empty list still runs the procedure with no
        /// parameters, unlike GetActionPlanTable, which returns early when its list is empty.
        /// </summary>
        public static void UpdateActionPlanRecord(List<SqlParameter> paramsList)
        {
            if (paramsList != null)
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_IPTRA_SetActionPlanSummary", paramsList.ToArray());
        }

        /// <summary>
        /// Also returns null if DataAccessLayer hands back a null DataSet.
        /// </summary>
        public static DataTable ChannelTypeList
        {
            get
            {
                DataTable result = null;
                DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_ChanelTypeList");
                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    result = dataSet.Tables[0];
                }
                return result;
            }
        }


        public static DataTable EquipmentClassList
        {
            get
            {
                DataTable result = null;
                DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_IPTR_EquipmentClassList");
                if (dataSet != null && dataSet.Tables.Count > 0)
                {
                    result = dataSet.Tables[0];
                }
                return result;
            }
        }

        /// <summary>
        /// A null array runs the procedure with no parameters, and any non-null array, even an
        /// empty one, is passed through. Null comes back when no DataSet or no table is returned.
        /// </summary>
        public static DataTable GetStaffTree(SqlParameter[] sqlParams)
        {
            DataTable result = null;

            DataSet dataSet = null;

            if (sqlParams != null)
            {
                dataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_StaffTree", sqlParams); 
            }
            else
            {
                dataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_StaffTree");
            }
            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                result = dataSet.Tables[0];
            }
            return result;
        }
    }
}
