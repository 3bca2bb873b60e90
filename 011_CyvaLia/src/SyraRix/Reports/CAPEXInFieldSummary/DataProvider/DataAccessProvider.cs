/*
 * Loads lookup tables by running a named stored procedure through the shared DataAccessLayer. Each
 * call opens the connection and returns the first result table, or null when no tables come back.
 * The finally block closes the connection even if the call throws.
 */
using System.Data;
using Ixvonex.Reports.DataAccess;
using System.Data.SqlClient;

namespace SyraRix.Reports.CAPEXInFieldSummary.DataProvider
{
    internal class DataAccessProvider
    {
        internal static DataTable GetRegions()
        {
            DataTable regions = null;
            DataAccessLayer.OpenConnection();
            try
            {

                DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_GetUserAccesibleRegions");
                if (ds != null && ds.Tables.Count > 0)
                {
                    regions = ds.Tables[0];
                }

            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return regions;
        }

        internal static DataTable GetEquipment()
        {
            DataTable qe = null;
            DataAccessLayer.OpenConnection();
            try
            {

                DataSet ds = DataAccessLayer.ExecuteStoredProcedure("spDW_IPTR_GetPosGroups");
                if (ds != null && ds.Tables.Count > 0)
                {
                    qe = ds.Tables[0];
                }

            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return qe;
        }
    }
}
