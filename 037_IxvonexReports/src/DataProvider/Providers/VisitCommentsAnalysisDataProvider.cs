/*
 * Builds the visit comments analysis report table for a date range and a set of merchandisers.
 * GetReportData runs the stored procedure spDW_SV_VisitCommentsAnalysis over a dedicated SQL
 * connection. It copies fifteen result columns per row by ordinal into the typed dataset's table
 * named by ReportName, passing text values through per-column dictionaries. The reason and the two
 * comment columns may be NULL and are then left unset; the rest must be present. GetMapping gives
 * source-to-dataset column names as a table mapping.
 */
namespace Ixvonex.Reports.DataProvider.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;

    using Common;

    using Entities;

    using Ixvonex.Reports.DataAccess;
    using Ixvonex.Reports.Localization;
    using Ixvonex.Reports.ModelDataProvider.Entities;

    /// <summary>
    /// Represents the Visit Comments Analysis report data provider class.
    /// </summary>
    public class VisitCommentsAnalysisDataProvider : DataProviderBase
    {
        /// <summary>
        /// Used as the dataset table name for the lookup in GetReportData, as both table names in
        /// GetMapping and inside the error message. A name missing from the dataset makes the
        /// lookup return null and the report fail.
        /// </summary>
        public override string ReportName
        {
            get
            {
                return "VisitCommentsAnalysis";
            }
        }

        /// <summary>
        /// Gets the Visit Comments Analysis report data.
        /// </summary>
        /// <param name="startDate">The lower date limit.</param>
        /// <param name="endDate">The upper date limit.</param>
        /// <param name="merchList">The merchandisers list.</param>
        /// <returns>The Visit Comments Analysis report data table.</returns>
        public VisitCommentsAnalysisDataSet.ReportEntriesDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // Created before the try so the out-of-memory handler can dispose it.
            var dt = new VisitCommentsAnalysisDataSet();
            try
            {
              
                using (var conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    // 3000 seconds allows the procedure up to 50 minutes to return.
                    var comm = new SqlCommand("spDW_SV_VisitCommentsAnalysis", conn);
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.CommandTimeout = 3000;
                    comm.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                    comm.Parameters["@lowerDate"].Value = startDate;

                    comm.Parameters.Add("@upperDate", SqlDbType.DateTime);
                    comm.Parameters["@upperDate"].Value = endDate;
                    comm.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    // A null merchList throws at Count, and that error is wrapped by the
                    // SystemException handler.
                    comm.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    comm.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    comm.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);

                    //supervisors filter
                    comm.Parameters.Add("@supervisorId", SqlDbType.Int);
                    // SQL NULL for the supervisor leaves that filter unset.
                    comm.Parameters["@supervisorId"].Value = DBNull.Value;

                    #region Create Dictionaries

                    // One dictionary per text column, alive only during this call; each text value
                    // goes through AddStringValue before it is stored.
                    var supervisorsList = new Dictionary<string, string>();
                    var outletTypeList = new Dictionary<string, string>();
                    var merchsList = new Dictionary<string, string>();
                    var merchsStatusList = new Dictionary<string, string>();
                    var olIdList = new Dictionary<string, string>();
                    var olName = new Dictionary<string, string>();
                    var outletStatusList = new Dictionary<string, string>();
                    var outletSubTypeList = new Dictionary<string, string>();
                    var olAddressList = new Dictionary<string, string>();
                    var olDeliveryAddress = new Dictionary<string, string>();
                    var reasonList = new Dictionary<string, string>();
                    var notVisitedList = new Dictionary<string, string>();
                    var commentsByVisit = new Dictionary<string, string>();
                    #endregion
                            
                    using (var dr = comm.ExecuteReader())
                    {
                        DataTable reportTable = dt.Tables[this.ReportName];
                        // Pre-sizes the table for 100000 rows without limiting it.
                        reportTable.MinimumCapacity = 100000;
                        while (dr.Read())
                        {
                            DataRow dRow = reportTable.NewRow();

                            // Ordinals 0 to 11 are read without null checks, so the procedure must
                            // return non-NULL values there; otherwise the getter throws and no
                            // table is returned.
                            dRow["SupervisorNameColumn"] = supervisorsList.AddStringValue(dr.GetString(0));
                            dRow["MerchandiserNameColumn"] = merchsList.AddStringValue(dr.GetString(1));
                            dRow["OutletTypeColumn"] = outletTypeList.AddStringValue(dr.GetString(2));
                            dRow["OutletSubTypeColumn"] = outletSubTypeList.AddStringValue(dr.GetString(3));
                            // The outlet ID must be a bigint column, because GetInt64 does not
                            // convert from other integer types.
                            dRow["OutletIDColumn"] = dr.GetInt64(4);
                            dRow["OutletTradingNameColumn"] = olIdList.AddStringValue(dr.GetString(5));
                            dRow["OutletAddressColumn"] = olAddressList.AddStringValue(dr.GetString(6));
                            dRow["OutletNameColumn"] = olName.AddStringValue(dr.GetString(7));
                            dRow["OutletDeliveryAddressColumn"] = olDeliveryAddress.AddStringValue(dr.GetString(8));
                            dRow["MerchandiserStatusColumn"] = merchsStatusList.AddStringValue(dr.GetString(9));
                            dRow["OutletStatusColumn"] = outletStatusList.AddStringValue(dr.GetString(10));
                            // The outlet card date is copied as the reader's DateTime; a
                            // non-datetime column type at ordinal 11 throws an invalid cast.
                            dRow["OutletCardDateColumn"] = dr.GetDateTime(11);
                            // For a NULL the column stays unassigned and keeps its default value.
                            if (!dr.IsDBNull(12))
                            {
                                dRow["ReasonColumn"] = reasonList.AddStringValue(dr.GetString(12));
                            }

                            if (!dr.IsDBNull(13))
                            {
                                dRow["NotVisitedCommentsColumn"] = notVisitedList.AddStringValue(dr.GetString(13));
                            }
                            
                            if (!dr.IsDBNull(14))
                            {
                                dRow["CommentsByVisitColumn"] = commentsByVisit.AddStringValue(dr.GetString(14));
                            }

                            // Rows are added only once fully populated, so a failing read leaves
                            // no partial row behind.
                            reportTable.Rows.Add(dRow);
                        }
                        
                        // AcceptChanges sets every row to Unchanged before the table is returned.
                        reportTable.AcceptChanges();
                        dr.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException comes before the general handler because it is a
                // SystemException; the dataset is disposed and the exception rethrown as is.
                dt.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // Other SystemExceptions are replaced by one whose message comes from
                // ReportBuildingError with the report name and the original message.
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }

            return dt.ReportEntries;
        }

        /// <summary>
        /// Maps result column names to dataset column names, with both table names set to
        /// ReportName.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping mapping = new DataTableMapping();
            mapping.SourceTable = this.ReportName;
            mapping.DataSetTable = this.ReportName;
            mapping.ColumnMappings.AddRange(
                new DataColumnMapping[]
                    {
                        Supervisor_name, MerchName, OLtype_name, OLSubTypeName, OLName, OLDeliveryAddress,
                        OLTradingName, OLAddress, OL_id, MerchStatus, OutletsSatus, OLCardDate
                    });
            // Reason is renamed to InaccessibilityReasonColumn, while the two comment columns keep
            // their source name with the Column suffix.
            mapping.ColumnMappings.Add("Reason", "InaccessibilityReasonColumn");
            mapping.ColumnMappings.Add("NotVisitedComments", "NotVisitedCommentsColumn");
            mapping.ColumnMappings.Add("CommentsByVisit", "CommentsByVisitColumn");
            return mapping;
        }
    }
}
