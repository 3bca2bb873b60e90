/*
 * Loads the visits analysis report. GetReportData runs spDW_SV_VisitsAnalysis with the date range,
 * the merchandiser count and ID string, and a NULL supervisor id. It then copies each result row,
 * by position, into the VisitsAnalysisDataSet table named by ReportName. Text columns pass through
 * per-call dictionaries via AddStringValue. GetMapping pairs procedure column names with dataset
 * column names, mostly through prebuilt mapping members plus two explicit pairs.
 */
#region Generated namepace and usings
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Collections.Generic;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.DataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider.Entities;
using Ixvonex.Reports.Localization;
using Convertor = System.Convert;
#endregion
namespace Ixvonex.Reports.DataProvider.Providers
{
    public class VisitsAnalysisDataProvider :  DataProviderBase
    {
        /// <summary>
        /// This is both the dataset table key and the mapping's table name, so it must equal the
        /// typed table's name.
        /// </summary>
        public override string ReportName {
            get { return "VisitsAnalysis"; }
        }
        #region GetData
        
        /// <summary>
        /// Returns data for report "Visits Analysis"
        /// </summary>
        /// <param name="startDate">start of date range</param>
        /// <param name="endDate">emd of date range</param>
        /// <param name="merchList">merchandiser list collecction</param>
        /// <returns>ReportEntriesDataTable</returns>
        public VisitsAnalysisDataSet.ReportEntriesDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // The dataset is created outside the try so that the out-of-memory handler can dispose
            // it; on success the returned table still belongs to it.
            var ds = new VisitsAnalysisDataSet();
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(
                    DataAccessLayer.ConnectionString.ToString()))
                {
                    sqlConn.Open();
                    // The literal must match SqlConstants.VisitsAnalysis; the two are separate
                    // strings.
                    SqlCommand cmd = new SqlCommand("spDW_SV_VisitsAnalysis", sqlConn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000; // 50 minutes
                    // The date range is passed unchanged as SQL datetime. A default DateTime falls
                    // outside the SQL datetime range, so execution fails and is reported through
                    // the wrapped error.
                    cmd.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                    cmd.Parameters["@lowerDate"].Value = startDate;
                    cmd.Parameters.Add("@upperDate", SqlDbType.DateTime);
                    cmd.Parameters["@upperDate"].Value = endDate;
                    // The count comes from merchList.Count, so a null list throws here; the ID
                    // string comes from GetMerchandiserIDs.
                    cmd.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    cmd.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    cmd.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    cmd.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);
                    cmd.Parameters.Add("@supervisorId", SqlDbType.Int);
                    cmd.Parameters["@supervisorId"].Value = DBNull.Value;
                    #region Dictionaries
                    // Each text column has its own local dictionary for AddStringValue, so values
                    // are never shared across columns or across calls.
                    var supervisorDict = new Dictionary<string, string>();
                    var merchDict = new Dictionary<string, string>();
                    var typeDict = new Dictionary<string, string>();
                    var subTypeDict = new Dictionary<string, string>();
                    var deliveryDict = new Dictionary<string, string>();
                    var externalDict = new Dictionary<string, string>();
                    var groupDict = new Dictionary<string, string>();
                    var nameDict = new Dictionary<string, string>();
                    var productDict = new Dictionary<string, string>();
                    var unitDict = new Dictionary<string, string>();
                    var packingTypeDict = new Dictionary<string, string>();
                    var productCnDict = new Dictionary<string, string>();
                    var proximityFactorDict = new Dictionary<string, string>();
                    #endregion
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        DataTable dt = ds.Tables[ReportName];
                        // MinimumCapacity presizes storage for about 100000 rows but does not cap
                        // the row count.
                        dt.MinimumCapacity = 100000;
                        // Ordinals 0 to 18 must arrive in this order with these types: strings at
                        // 0, 1, 7 to 14 and 16 to 18, datetime at 2, bigint at 3 to 6, and decimal
                        // at 15. The getters do no conversion, so an int at ordinal 5 would throw
                        // InvalidCastException.
                        while (rdr.Read())
                        {
                            // The visit counters at 3 and 4 and all product columns at 12 to 18
                            // may be NULL; such a row still loads with those cells at their
                            // defaults. Supervisor, merchandiser, card date, schedule and outlet
                            // columns are required, and a NULL there aborts the whole report.
                            DataRow dr = dt.NewRow();
                            /** Supervisor_name     */                    dr["SupervisorNameColumn"] = supervisorDict.AddStringValue(rdr.GetString(0));
                            /** MerchName           */                    dr["MerchandiserNameColumn"] = merchDict.AddStringValue(rdr.GetString(1));
                            /** OLCardDate          */                    dr["OutletCardDateColumn"] = rdr.GetDateTime(2);
                            /** OL_Visited          */ if (!rdr.IsDBNull(3)) dr["OutletVisitedNumberColumn"] = rdr.GetInt64(3);
                            /** OL_Visited_IsEffect */ if (!rdr.IsDBNull(4)) dr["OutletVisitedIsEffectiveColumn"] = rdr.GetInt64(4);
                            /** OLSchedule          */                    dr["OLScheduleColumn"] = rdr.GetInt64(5);
                            /** OL_id               */                    dr["OutletIDColumn"] = rdr.GetInt64(6);
                            /** OL_Code             */                    dr["OutletExternalCodeColumn"] = externalDict.AddStringValue(rdr.GetString(7));
                            /** OLtype_name         */                    dr["OutletTypeColumn"] = typeDict.AddStringValue(rdr.GetString(8));
                            /** OLsubTypeName       */                    dr["OutletSubTypeColumn"] = subTypeDict.AddStringValue(rdr.GetString(9));
                            /** OLName              */                    dr["OutletNameColumn"] = nameDict.AddStringValue(rdr.GetString(10));
                            /** OLDeliveryAddress   */                    dr["OutletDeliveryAddressColumn"] = deliveryDict.AddStringValue(rdr.GetString(11));
                            /** ProdGroupName       */ if (!rdr.IsDBNull(12)) dr["ProductGroupNameColumn"] = groupDict.AddStringValue(rdr.GetString(12));
                            /** ProdTypeName        */ if (!rdr.IsDBNull(13)) dr["ProductTypeNameColumn"] = productDict.AddStringValue(rdr.GetString(13));
                            /** Unit_Name           */ if (!rdr.IsDBNull(14)) dr["UnitNameColumn"] = unitDict.AddStringValue(rdr.GetString(14));
                            /** Packing_Capacity    */ if (!rdr.IsDBNull(15)) dr["PackingCapacityColumn"] = rdr.GetDecimal(15);
                            /** Packing_Type        */ if (!rdr.IsDBNull(16)) dr["PackingTypeColumn"] = packingTypeDict.AddStringValue(rdr.GetString(16));
                            /** ProductCnName       */ if (!rdr.IsDBNull(17)) dr["ProductCnNameColumn"] = productCnDict.AddStringValue(rdr.GetString(17));
                            /** ProximityFactor     */ if (!rdr.IsDBNull(18)) dr["ProximityFactorColumn"] = proximityFactorDict.AddStringValue(rdr.GetString(18));
                            // The row is added only after all 19 columns are set.
                            dt.Rows.Add(dr);
                        }
                        // AcceptChanges marks every loaded row Unchanged, so the returned table
                        // has no pending changes.
                        dt.AcceptChanges();
                        rdr.Close();
                    }
                }
            } catch (OutOfMemoryException)
            {
                // Out of memory is not rewrapped: the dataset is released and the exception is
                // rethrown with its stack trace. It must be caught first, as it derives from
                // SystemException.
                ds.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // Any other SystemException becomes a new SystemException with the formatted
                // ReportBuildingError message; only the original message text is kept.
                throw new SystemException(string.Format(Resource.ReportBuildingError, ReportName, ex.Message));
            }
            return ds.ReportEntries;
        }
        #endregion
        #region GetMapping
        /// <summary>
        /// Source and dataset table are both named ReportName.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = ReportName;
            tableMapping.DataSetTable = ReportName;
            // The prebuilt mapping members are added first; a source column name may appear only
            // once in the collection.
            tableMapping.ColumnMappings.AddRange(new DataColumnMapping[] {
                      Supervisor_name
                    , MerchName
                    , OLtype_name
                    , OLSubTypeName
                    , OLTradingName
                    , OLDeliveryAddress
                    , City_Name
                    , OL_id
                    , OL_Code
                    , ProdGroupName
                    , ProdTypeName
                    , Unit_Name
                    , Packing_Capacity
                    , Packing_Type
                    , ProductCnName
                    , ProximityFactor
                    , OLCardDate
                    , OLSchedule});
            // Only the two visit counters are mapped with explicit pairs, to
            // OutletVisitedNumberColumn and OutletVisitedIsEffectiveColumn.
            tableMapping.ColumnMappings.Add("OL_Visited", "OutletVisitedNumberColumn");
            tableMapping.ColumnMappings.Add("OL_Visited_IsEffective", "OutletVisitedIsEffectiveColumn");
            return tableMapping;
        }
        #endregion
    }
}
