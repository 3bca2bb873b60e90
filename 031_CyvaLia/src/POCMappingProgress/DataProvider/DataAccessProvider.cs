/*
 * Runs five stored procedures through the shared DataAccessLayer and returns the first table of
 * each result, or null. Every method opens the connection before its call and closes it in a
 * finally block, so the connection is released when a procedure throws, and the exception still
 * reaches the caller. The two filling queries take a wave id, staff and channel lists, and a flag.
 * The other three take no parameters.
 */
using System.Data;
using System.Data.SqlClient;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;

namespace CyvaLia.POCMappingProgress.DataProvider
{
    class DataAccessProvider
    {
        /// <summary>
        /// Returns null when the procedure yields no DataSet or a DataSet with no tables, so
        /// callers must check for null.
        /// </summary>
        internal static DataTable GetQuestionnairiesFillingData(int waveId, string staff, string chanel, bool doNotAccTerrCover)
        {
            DataTable dt = null;
            // The open call sits outside the try, so if opening fails, CloseConnection is not
            // called.
            DataAccessLayer.OpenConnection();
            try
            {
                const string spName = "DW_POC_Mapping_Questionnaire_Fill";
                // Staff and channel text is wrapped in parentheses before it is sent, so staff
                // "3,5" arrives as "(3,5)". Callers should therefore pass the bare comma-separated
                // list.
                SqlParameter[] pars = new[] {new SqlParameter("wave_ID", waveId),
                                             new SqlParameter("Staff_M4", "(" + staff + ")"),
                                             new SqlParameter("Channel_TypeM3", "(" + chanel + ")"),
                                             new SqlParameter("NotAccntUncovTerr", doNotAccTerrCover)};
                var ds = DataAccessLayer.ExecuteStoredProcedure(spName, pars);
                if (ds != null && ds.Tables.Count > 0)
                {
                    // Only the first result set is kept, and any further tables the procedure
                    // returns are dropped.
                    dt = ds.Tables[0];
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return dt;
        }

        /// <summary>
        /// Has the same parameters, parenthesis wrapping and null result as
        /// GetQuestionnairiesFillingData, and differs only in the procedure it calls.
        /// </summary>
        internal static DataTable GetClientsCardsFillingData(int waveId, string staff, string chanel, bool doNotAccTerrCover)
        {
            DataTable dt = null;
            DataAccessLayer.OpenConnection();
            try
            {
                const string spName = "dw_poc_mapping_fields_val";
                SqlParameter[] pars = new[] {new SqlParameter("wave_ID", waveId),
                                             new SqlParameter("Staff_M4", "(" + staff + ")"),
                                             new SqlParameter("Channel_TypeM3", "(" + chanel + ")"),
                                             new SqlParameter("NotAccntUncovTerr", doNotAccTerrCover)};
                var ds = DataAccessLayer.ExecuteStoredProcedure(spName, pars);
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return dt;
        }

        internal static DataTable GetWaves()
        {
            DataTable dt = null;
            DataAccessLayer.OpenConnection();
            try
            {
                // Called with no parameters, so the procedure returns its full list.
                var ds = DataAccessLayer.ExecuteStoredProcedure("sp_POCMappingWave");
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return dt;
        }

        internal static DataTable GetStaffM4()
        {
            DataTable dt = null;
            DataAccessLayer.OpenConnection();
            try
            {
                var ds = DataAccessLayer.ExecuteStoredProcedure("sp_StaffM4");
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return dt;
        }

        internal static DataTable GetChanels()
        {
            DataTable dt = null;
            DataAccessLayer.OpenConnection();
            try
            {
                var ds = DataAccessLayer.ExecuteStoredProcedure("spDW_ChannelList");
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return dt;
        }
    }
}
