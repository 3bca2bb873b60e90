/*
 * Loads rating data for the ratings report from one of two stored procedures, chosen by whether
 * the rating is by product or by M1, passing a DSM id and report date. The procedure names and
 * parameter names come from SqlConstants.
 */
namespace Ixvonex.Reports.M3FSMReport.DataProvider
{
    using Ixvonex.Reports.DataAccess;
    using System;
    using System.Data;
    using System.Data.SqlClient;

    class DataAccessProvider
    {
        internal static DataTable GetRating(bool byProd, int dsmId, DateTime reportDate)
        {
            DataTable dataTable = null;
            // The connection is opened before the call and closed after it, even if the stored
            // procedure throws.
            DataAccessLayer.OpenConnection();
            try
            {
                // Returns the first table of the result, or null when no dataset or no tables come
                // back.
                DataSet ds = DataAccessLayer.ExecuteStoredProcedure(
                    byProd ? SqlConstants.ProcRatingByProduct : SqlConstants.ProcRatingByM1,
                    new SqlParameter(SqlConstants.ParamDsmId, dsmId),
                    new SqlParameter(SqlConstants.ParamReportDate, reportDate)
                    );
                if (ds != null && ds.Tables.Count > 0)
                {
                    dataTable = ds.Tables[0];
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return dataTable;
        }

    }

    public class SqlConstants
    {
        public const string ProcRatingByProduct = "spDW_M3_OffTrade_Page6_4";
        public const string ProcRatingByM1 = "spDW_M3_OffTrade_Page6_3";
        public const string ParamDsmId = "@DSM_ID";
        public const string ParamReportDate = "@ReportDate";
    }
}
