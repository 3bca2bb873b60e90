/*
 * Loads the routes by outlets report. GetReportData runs spDW_SV_RoutesByOutlets with the date
 * range, the merchandiser count and ID string, and a NULL supervisor id. It then copies each
 * result row, by position, into the RoutesByOutletsDataSet table named by ReportName. Most text
 * columns pass through per-call dictionaries via AddStringValue. GetMapping pairs the procedure's
 * column names with the dataset's column names for that same table.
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
    public class RoutesByOutletsDataProvider :  DataProviderBase
    {
        /// <summary>
        /// This value is both the dataset table key and the mapping's table name, so it must equal
        /// the typed table's name, or filling fails with a NullReferenceException.
        /// </summary>
        public override string ReportName {
            get { return "RoutesByOutlets"; }
        }
                #region GetData

        /// <summary>
        /// Returns data for report "Routes by Outlets"
        /// </summary>
        /// <param name="startDate">start of date range</param>
        /// <param name="endDate">emd of date range</param>
        /// <param name="merchList">merchandiser list collecction</param>
        /// <returns>ReportEntriesDataTable</returns>
        public RoutesByOutletsDataSet.ReportEntriesDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // The dataset is created outside the try so that the out-of-memory handler can dispose
            // it.
            var ds = new RoutesByOutletsDataSet();
            try
            {
                using (SqlConnection sqlConn = new SqlConnection(
                    DataAccessLayer.ConnectionString.ToString()))
                {
                    sqlConn.Open();
                    // The literal must match SqlConstants.RoutesByOutlets; the two are separate
                    // strings and must change together.
                    SqlCommand cmd = new SqlCommand("spDW_SV_RoutesByOutlets", sqlConn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000; // 50 minutes
                    // startDate and endDate are sent as SQL datetime values without any check on
                    // their order. A default DateTime lies below the range SQL datetime accepts,
                    // so execution fails and surfaces as the wrapped report error.
                    cmd.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                    cmd.Parameters["@lowerDate"].Value = startDate;
                    cmd.Parameters.Add("@upperDate", SqlDbType.DateTime);
                    cmd.Parameters["@upperDate"].Value = endDate;
                    cmd.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    cmd.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    cmd.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    cmd.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);
                    cmd.Parameters.Add("@supervisorId", SqlDbType.Int);
                    cmd.Parameters["@supervisorId"].Value = DBNull.Value;
                    #region Dictionaries

                    // There is one local dictionary per text column that goes through
                    // AddStringValue; BeginTime, EndTime and Duration are stored without one.
                    var routeNameDict = new Dictionary<string, string>();
                    var tradingNameDict = new Dictionary<string, string>();
                    var addressDict = new Dictionary<string, string>();
                    var nameDict = new Dictionary<string, string>();
                    var deliveryAddressDict = new Dictionary<string, string>();
                    var supervisorNameDict = new Dictionary<string, string>();
                    var merchNameDict = new Dictionary<string, string>();
                    var subTypeDict = new Dictionary<string, string>();
                    var typeDict = new Dictionary<string, string>();
                    var externalCodeDict = new Dictionary<string, string>();
                    var commentsDict = new Dictionary<string, string>();
                    #endregion
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        DataTable dt = ds.Tables[ReportName];
                        dt.MinimumCapacity = 100000;
                        // Ordinals 0 to 18 must arrive in this order with these SQL types:
                        // datetime at 0, bigint at 11, decimal at 12 to 14, and strings elsewhere.
                        // Unguarded columns 0, 2 to 10 and 15 to 17 must not be NULL, or the read
                        // throws and the whole report fails. Guarded columns 1, 11 to 14 and 18
                        // keep their default when NULL.
                        while (rdr.Read())
                        {
                            // OutletIDColumn is optional in this report, so a NULL at ordinal 11
                            // leaves it at its default. BeginTime, EndTime and Duration arrive as
                            // text and are stored as read, with no time parsing.
                            DataRow dr = dt.NewRow();
                            /** Date                 */ dr["DateColumn"] = rdr.GetDateTime(0);
                            /** RouteName            */ if (!rdr.IsDBNull(1)) dr["RouteNameColumn"] = routeNameDict.AddStringValue(rdr.GetString(1));
                            /** OLTradingName        */ dr["OutletTradingNameColumn"] = tradingNameDict.AddStringValue(rdr.GetString(2));
                            /** OLAddress			 */ dr["OutletAddressColumn"] = addressDict.AddStringValue(rdr.GetString(3));
                            /** OLName	             */ dr["OutletNameColumn"] = nameDict.AddStringValue(rdr.GetString(4));
                            /** OLDeliveryAddress    */ dr["OutletDeliveryAddressColumn"] = deliveryAddressDict.AddStringValue(rdr.GetString(5));
                            /** Supervisor_name      */ dr["SupervisorNameColumn"] = supervisorNameDict.AddStringValue(rdr.GetString(6));
                            /** MerchName            */ dr["MerchandiserNameColumn"] = merchNameDict.AddStringValue(rdr.GetString(7));
                            /** OLSubTypeName        */ dr["OutletSubTypeColumn"] = subTypeDict.AddStringValue(rdr.GetString(8));
                            /** OLtype_name          */ dr["OutletTypeColumn"] = typeDict.AddStringValue(rdr.GetString(9));
                            /** OL_Code              */ dr["OutletExternalCodeColumn"] = externalCodeDict.AddStringValue(rdr.GetString(10));
                            /** OL_id                */ if (!rdr.IsDBNull(11)) dr["OutletIDColumn"] = rdr.GetInt64(11);
                            /** OrdersCount          */ if (!rdr.IsDBNull(12)) dr["OrdersCountColumn"] = rdr.GetDecimal(12);
                            /** RemaindersCount      */ if (!rdr.IsDBNull(13)) dr["RemaindersCountColumn"] = rdr.GetDecimal(13);
                            /** SoldCount            */ if (!rdr.IsDBNull(14)) dr["SalesCountColumn"] = rdr.GetDecimal(14);
                            /** BeginTime            */ dr["BeginTimeColumn"] = rdr.GetString(15);
                            /** EndTime              */ dr["EndTimeColumn"] = rdr.GetString(16);
                            /** Duration             */ dr["DurationColumn"] = rdr.GetString(17);
                            /** Comments             */ if (!rdr.IsDBNull(18)) dr["CommentsColumn"] = commentsDict.AddStringValue(rdr.GetString(18));
                            // A row is added only once all 19 columns are set.
                            dt.Rows.Add(dr);
                        }
                        // AcceptChanges marks every loaded row Unchanged before the table is
                        // returned.
                        dt.AcceptChanges();
                        rdr.Close();
                    }
                }
            } catch (OutOfMemoryException)
            {
                // The partly filled dataset is released and the original exception is rethrown;
                // this catch must come before the SystemException handler, which would otherwise
                // catch it.
                ds.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // The message is rebuilt from Resource.ReportBuildingError, the report name and
                // the original message; the original exception itself is not kept.
                throw new SystemException(string.Format(Resource.ReportBuildingError, ReportName, ex.Message));
            }
            return ds.ReportEntries;
        }
        #endregion
        #region GetMapping
        /// <summary>
        /// The prebuilt mappings go in first and the explicit pairs after; a source column name may
        /// be mapped only once.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = ReportName;
            tableMapping.DataSetTable = ReportName;
            tableMapping.ColumnMappings.AddRange(new DataColumnMapping[] {
                OLTradingName
                ,OLAddress
                ,OLName
                ,OL_id
                ,OL_Code
                ,OLDeliveryAddress
                ,Supervisor_name
                ,MerchName
                ,OLSubTypeName
                ,OLtype_name
                ,Comments
            });
            tableMapping.ColumnMappings.Add("Date", "DateColumn");
            tableMapping.ColumnMappings.Add("RouteName", "RouteNameColumn");
            tableMapping.ColumnMappings.Add("OrdersCount", "OrdersCountColumn");
            tableMapping.ColumnMappings.Add("RemaindersCount", "RemaindersCountColumn");
            // SoldCount is the one pair whose dataset name uses different wording: it maps to
            // SalesCountColumn, which is filled from ordinal 14.
            tableMapping.ColumnMappings.Add("SoldCount", "SalesCountColumn");
            tableMapping.ColumnMappings.Add("BeginTime", "BeginTimeColumn");
            tableMapping.ColumnMappings.Add("EndTime", "EndTimeColumn");
            tableMapping.ColumnMappings.Add("Duration", "DurationColumn");
            return tableMapping;
        }
        #endregion
    }
}
