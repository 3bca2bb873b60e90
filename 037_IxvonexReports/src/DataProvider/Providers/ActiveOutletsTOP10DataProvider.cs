using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider.Entities;
using Ixvonex.Reports.Localization;
using Ixvonex.Reports.ModelDataProvider.Services;

namespace Ixvonex.Reports.DataProvider.Providers
{
    /// <summary>
    /// Executes a stored procedure against a SQL Server database and returns DataSet.
    /// </summary>

    public class ActiveOutletsTOP10DataProvider
        : DataProviderBase
    {
        #region Properties
        /// <summary>
        /// Returns name of the report.
        /// </summary>
        public override string ReportName
        {
            // Names both the source table and the dataset table in GetMapping and Fill, and
            // appears in the error message.
            get { return "ActiveOutletsTOP10"; }
        }
        #endregion

        #region GetReportData
        /// <summary>
        /// Gets report data based on serched criterias.
        /// Mapping between a column in a DataTable and a source column in DataSet occurs
        /// before the filling operation.
        /// </summary>
        /// <returns>
        /// A ReportEntriesDataSet.ReportEntriesDataTable that contains report data.
        /// </returns>
        public ActiveOutletsTOP10DataSet.ReportEntriesDataTable GetReportData(
            DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // We use TypedDataRow.
            ActiveOutletsTOP10DataSet reportData = new ActiveOutletsTOP10DataSet();

            try
            {
                // This connection is opened but the data is read through the adapter from the base
                // class, which uses its own connection, so conn and cmd do not take part in the
                // fill.
                using (SqlConnection conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    SqlCommand cmd = new SqlCommand("spDW_SV_ActiveOutletsTOP10", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000;

                    Dictionary<string, object> param = new Dictionary<string, object>();
                    param.Add("@lowerDate", startDate);
                    param.Add("@upperDate", endDate);
                    // The count is sent next to the ID string so the procedure can tell how many
                    // fixed-width IDs it holds.
                    param.Add("@merchandisersCnt", merchList.Count);
                    param.Add("@merchandisersIDs", GetMerchandiserIDs(merchList));
                    // DBNull rather than null, so that a SQL NULL is sent instead of the parameter
                    // being left out.
                    param.Add("@supervisorId", DBNull.Value);

                    SqlDataAdapter adapter = this.ExecuteAdapterStoredProcedure(
                        "spDW_SV_ActiveOutletsTOP10", param);

                    // Must be added before Fill, because the adapter is set to raise an error for
                    // unmapped columns.
                    adapter.TableMappings.Add(this.GetMapping());

                    /*
                     * SqlDataAdapter.Fill
                     * Adds or refreshes rows in the DataSet to match those in the data source 
                     * using the DataSet and the DataTable names.
                     */
                    adapter.Fill(reportData, this.ReportName);
                }
            }
            catch (OutOfMemoryException)
            {
                // The partly filled data set is freed before the out-of-memory error propagates;
                // other failures are wrapped below and leave it to the garbage collector.
                reportData.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // Wrapping keeps only the message text; the original stack trace and the exception
                // type are lost.
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }
            return reportData.ReportEntries;
        }
        #endregion

        #region GetMapping
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = this.ReportName;
            tableMapping.DataSetTable = this.ReportName;
            tableMapping.ColumnMappings.AddRange(
                new DataColumnMapping[] 
                    { 
                        Supervisor_name, 
                        MerchName, 
                        OLtype_name, 
                        OLSubTypeName,
                        OLName, 
                        OLDeliveryAddress,
                        OLTradingName, 
                        OLAddress, 
                        City_Name, 
                        District_Name,
                        OL_id, 
                        OL_Code,
                        OutletsSatus, 
                        Cust_Name,
                        Region_Name, 
                        Merch_Id, 
                        MerchandiserStatus, 
                        Area_Name,
                        Territory_Type, 
                        ProximityFactor
                   });

            // Business rule. The last column of type entry,
            // so the order of columns must be the same as in entry. 
            tableMapping.ColumnMappings.Add("OL_Has", "OutletHasColumn");

            return tableMapping;
        }
        #endregion
    }
}
