/*
 * Fetches report data through stored procedures and returns the first result table of each call,
 * or null when no table comes back. The periods table is fetched once and kept in a static field,
 * and each read hands out a copy of it. The territory and report tables are fetched again on every
 * call.
 */
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.SmashTargetReport.DataProvider
{
    internal static class DataAccessProvider
    {
        private static DataTable periods;
        internal static DataTable Periods
        {
            get
            {
                if (periods == null)
                {
                    var ds = DataAccessLayer.ExecuteStoredProcedure("spDW_CAPS_SMASH_GET_PERIOD", new SqlParameter[] {});
                    if (ds != null && ds.Tables.Count > 0)
                    {
                        periods = ds.Tables[0];
                    }
                }
                // Copying lets callers change the returned table without altering the cached one.
                return periods.Copy();
            }
        }

        internal static DataTable Territory
        {
            get
            {
                var ds = DataAccessLayer.ExecuteStoredProcedure("spDW_CAPS_SMASH_GET_TERRITORY",
                    new[]{new SqlParameter("UserLogin", userLogin)});
                if (ds != null && ds.Tables.Count > 0)
                {
                    return ds.Tables[0];
                }
                return null;
            }
        }

        /// <summary>
        /// The two ints are sent as the start and end target ids, and the ids are joined into one
        /// string for the M3_List parameter.
        /// </summary>
        internal static DataTable GetReport(int startDate, int endDate, System.Collections.Generic.IEnumerable<int> m3List)
        {
            var m3ListString = new StringBuilder();
            foreach (var m3 in m3List)
            {
                m3ListString.AppendFormat("{0}{1}", m3, ",");
            }
            // Drops the trailing comma, so ids 3 and 7 become "3,7".
            m3ListString.Remove(m3ListString.Length - ",".Length, ",".Length);
            var ds = DataAccessLayer.ExecuteStoredProcedure("spDW_CAPS_SMASH_REPORT",
                new[]
                    {
                        new SqlParameter("Start_Target_id", startDate), new SqlParameter("End_Target_id", endDate),
                        new SqlParameter("M3_List", m3ListString.ToString())
                    });
            if (ds != null && ds.Tables.Count > 0)
            {
                return ds.Tables[0];
            }
            return null;
        }

        /// <summary>
        /// Sent as the UserLogin parameter of the territory call, so that call passes a database
        /// null.
        /// </summary>
        private static readonly object userLogin = System.DBNull.Value;
    }
}
