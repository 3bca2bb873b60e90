/*
 * Builds the coverage analysis report table for a date range and a set of merchandisers.
 * GetReportData opens a SQL connection and runs the stored procedure spDW_SV_CoverageAnalysisNew
 * with date, merchandiser and supervisor parameters. It then copies each result row by ordinal
 * into the typed dataset's table named by ReportName, and most text values go through a per-column
 * dictionary on the way. GetMapping describes the same result columns as a table mapping from
 * source names to dataset column names, built from predefined mapping members plus the two private
 * fields. Running out of memory disposes the dataset and rethrows, while other system errors are
 * rethrown as a report-building error that carries the report name.
 */
namespace Ixvonex.Reports.DataProvider.Providers
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.SqlClient;
    using System.Linq;

    using Common;
    
    using Entities;
    using Ixvonex.Reports.DataAccess;
    using Ixvonex.Reports.Localization;
    using Ixvonex.Reports.ModelDataProvider.Entities;

    /// <summary>
    /// Represents the Coverage Analysis report data provider class.
    /// </summary>
    public class CoverageAnalysisNewDataProvider : DataProviderBase
    {
        /// <summary>
        /// Serves as the dataset table name looked up in GetReportData, as both table names in
        /// GetMapping and inside the error message. The typed dataset must contain a table with
        /// exactly this name, or the lookup returns null and the report fails with a wrapped error.
        /// </summary>
        public override string ReportName
        {
            get
            {
                return "CoverageAnalysis";
            }
        }

        /// <summary>
        /// Gets the Coverage Analysis report data.
        /// </summary>
        /// <param name="startDate">The lower date limit.</param>
        /// <param name="endDate">The upper date limit.</param>
        /// <param name="merchList">The merchandisers list.</param>
        /// <returns>The Coverage Analysis report data table.</returns>
        public CoverageAnalysisNewDataSet.ReportEntriesDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // Created before the try so the out-of-memory handler can dispose it; only its
            // ReportEntries table is handed back to the caller.
            var dt = new CoverageAnalysisNewDataSet();
            try
            {
              
                // The connection is disposed when this block exits, including when reading throws,
                // so it is not left open after a failure.
                using (var conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    // CommandTimeout is in seconds, so 3000 gives the procedure up to 50 minutes
                    // before the call fails with a timeout that surfaces as the wrapped report
                    // error.
                    var comm = new SqlCommand("spDW_SV_CoverageAnalysisNew", conn);
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.CommandTimeout = 3000;
                    comm.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                    comm.Parameters["@lowerDate"].Value = startDate;

                    comm.Parameters.Add("@upperDate", SqlDbType.DateTime);
                    comm.Parameters["@upperDate"].Value = endDate;
                    // The count travels with the ID text from GetMerchandiserIDs. A null merchList
                    // throws a NullReferenceException at Count, which the SystemException handler
                    // turns into a report-building error.
                    comm.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    comm.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    comm.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    comm.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);

                    //supervisors filter
                    comm.Parameters.Add("@supervisorId", SqlDbType.Int);
                    // DBNull sends SQL NULL, so no single supervisor narrows the result.
                    comm.Parameters["@supervisorId"].Value = DBNull.Value;

                    #region Create Dictionaries

                    // One dictionary per text column; every value of that column read below passes
                    // through it with AddStringValue before it is stored in the row, and the
                    // dictionaries live only for this call.
                    var supervisorsList = new Dictionary<string, string>();
                    var outletTypeList = new Dictionary<string, string>();
                    var merchsList = new Dictionary<string, string>();
                    var custList = new Dictionary<string, string>();
                    var prodGroupList = new Dictionary<string, string>();
                    var prodTypeList = new Dictionary<string, string>();
                    var territoryList = new Dictionary<string, string>();
                    var unitNameList = new Dictionary<string, string>();
                    var packingTypeList = new Dictionary<string, string>();
                    var outletSubTypeList = new Dictionary<string, string>();
                    var externalCodeList = new Dictionary<string, string>();
                    var productCnList = new Dictionary<string, string>();
                    var proximityFactorList = new Dictionary<string, string>();

                    #endregion

                    using (var dr = comm.ExecuteReader())
                    {
                        DataTable reportTable = dt.Tables[this.ReportName];
                        // MinimumCapacity only pre-sizes the table's storage for about 100000
                        // rows; more rows can still be added.
                        reportTable.MinimumCapacity = 100000;
                        while (dr.Read())
                        {
                            DataRow dRow = reportTable.NewRow();

                            // Reads go by ordinal, so the procedure's column order is a contract.
                            // Ordinals 0, 1, 6 to 11 and 19 are read without a null check, and a
                            // NULL there makes the typed getter throw, failing the whole report
                            // instead of skipping the row.
                            dRow["SupervisorNameColumn"] = supervisorsList.AddStringValue(dr.GetString(0));
                            dRow["MerchandiserNameColumn"] = merchsList.AddStringValue(dr.GetString(1));
                            // For a NULL count the column is not assigned at all, so the row keeps
                            // the column's default value rather than a zero.
                            if (!dr.IsDBNull(2))
                            {
                                dRow["OutletVisitedNumberColumn"] = dr.GetInt64(2);
                            }

                            if (!dr.IsDBNull(3))
                            {
                                dRow["OutletActiveNumberColumn"] = dr.GetInt64(3);
                            }

                            if (!dr.IsDBNull(4))
                            {
                                dRow["OutletHasRemainsColumn"] = dr.GetInt64(4);
                            }

                            if (!dr.IsDBNull(5))
                            {
                                dRow["OLScheduleColumn"] = dr.GetInt64(5);
                            }

                            dRow["OutletIDColumn"] = dr.GetInt64(6);
                            dRow["OutletExternalCodeColumn"] = externalCodeList.AddStringValue(dr.GetString(7));
                            dRow["OutletTypeColumn"] = outletTypeList.AddStringValue(dr.GetString(8));
                            dRow["OutletSubTypeColumn"] = outletSubTypeList.AddStringValue(dr.GetString(9));
                            dRow["OutletNameColumn"] = custList.AddStringValue(dr.GetString(10));
                            dRow["OutletDeliveryAddressColumn"] = territoryList.AddStringValue(dr.GetString(11));
                            if (!dr.IsDBNull(12))
                            {
                                dRow["ProductGroupNameColumn"] = prodGroupList.AddStringValue(dr.GetString(12));
                            }

                            if (!dr.IsDBNull(13))
                            {
                                dRow["ProductTypeNameColumn"] = prodTypeList.AddStringValue(dr.GetString(13));
                            }

                            if (!dr.IsDBNull(14))
                            {
                                dRow["UnitNameColumn"] = unitNameList.AddStringValue(dr.GetString(14));
                            }

                            if (!dr.IsDBNull(15))
                            {
                                dRow["PackingCapacityColumn"] = dr.GetDecimal(15);
                            }

                            if (!dr.IsDBNull(16))
                            {
                                dRow["PackingTypeColumn"] = packingTypeList.AddStringValue(dr.GetString(16));
                            }

                            if (!dr.IsDBNull(17))
                            {
                                dRow["ProductCnNameColumn"] = productCnList.AddStringValue(dr.GetString(17));
                            }

                            if (!dr.IsDBNull(18))
                            {
                                dRow["ProximityFactorColumn"] = proximityFactorList.AddStringValue(dr.GetString(18));
                            }
                            //BelongingTOPSKUColumn
                            if (dr.GetInt32(19) == 1)
                            {
                                // Only the exact value 1 gives true; 0, 2 or any other integer
                                // gives false. A NULL in ordinal 19 throws, because it is read
                                // without a null check.
                                dRow["BelongingTOPSKUColumn"] = true;
                            }
                            else
                            {
                                dRow["BelongingTOPSKUColumn"] = false;
                            }

                            if (!dr.IsDBNull(20))
                            {
                                dRow["OlCompletedPlanColumn"] = dr.GetInt64(20);
                            }

                            // A row joins the table only after all its columns are set, so a read
                            // that throws midway leaves no half-filled row in the table.
                            reportTable.Rows.Add(dRow);
                        }
                        
                        // AcceptChanges marks every loaded row as Unchanged, so the returned table
                        // reports no pending additions.
                        reportTable.AcceptChanges();
                        dr.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // OutOfMemoryException is itself a SystemException, so it has to be caught first;
                // the partly filled dataset is disposed and the original exception is rethrown
                // unchanged.
                dt.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // Every other SystemException, such as SQL errors, timeouts, NULL reads and
                // invalid casts, is replaced by a new one. Its message is built from the
                // ReportBuildingError resource with the report name and the original message, and
                // the original is not attached as the inner exception.
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }

            return dt.ReportEntries;
        }

        /// <summary>
        /// Builds the mapping from result column names to dataset column names, with SourceTable
        /// and DataSetTable both set to ReportName so that it matches a fill into that table.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping mapping = new DataTableMapping();
            mapping.SourceTable = this.ReportName;
            mapping.DataSetTable = this.ReportName;
            mapping.ColumnMappings.AddRange(
                new DataColumnMapping[]
                    {
                        Supervisor_name, MerchName, OLtype_name, OLSubTypeName, OLTradingName,
                        OLDeliveryAddress, OL_id, OL_Code, ProdGroupName, ProdTypeName, Unit_Name, Packing_Capacity,
                        Packing_Type, ProductCnName, ProximityFactor, OLSchedule, OlCompletedPlan, BelongingTOPSKU
                    });
            // Maps the three outlet count columns whose dataset names differ from their source
            // names; these are the columns filled from ordinals 2, 3 and 4 in GetReportData.
            mapping.ColumnMappings.Add("OL_Visited", "OutletVisitedNumberColumn");
            mapping.ColumnMappings.Add("OL_IsActive", "OutletActiveNumberColumn");
            mapping.ColumnMappings.Add("OL_HasRemains", "OutletHasRemainsColumn");
            
            return mapping;
        }

        /// <summary>
        /// Mapping fields for two result columns that GetMapping adds beside the predefined
        /// members; as instance fields, each provider object holds its own pair.
        /// </summary>
        private DataColumnMapping BelongingTOPSKU = new DataColumnMapping("BelongingTOPSKU", "BelongingTOPSKUColumn");
        private DataColumnMapping OlCompletedPlan = new DataColumnMapping("OlCompletedPlan", "OlCompletedPlanColumn");

        /// <summary>
        /// Returns the instance already stored for an equal key, adding the value first when it is
        /// new. For example, two separate string objects with the text "A" both come back as the
        /// first one stored, so repeated texts share one object. A null val throws, because
        /// Dictionary keys cannot be null.
        /// </summary>
        protected string AddStringValue(string val, Dictionary<string, string> d)
        {
            if (!d.Keys.Contains(val))
            {
                d.Add(val, val);
            }

            return d[val];
        }
    }
}
