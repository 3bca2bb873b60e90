/*
 * Loads the outlet base report. GetReportData opens a SQL Server connection and runs the stored
 * procedure spDW_SV_OutletBase with the merchandiser count, the ID string from GetMerchandiserIDs
 * and a NULL supervisor id. It then copies each result row, by column position, into the typed
 * OutletBaseDataSet table named by ReportName. Each text column first passes through its own
 * per-call dictionary via AddStringValue. GetMapping separately pairs the procedure's result
 * column names with the dataset's column names. ReportName ties the two together, as the table key
 * inside the dataset and as both table names of the mapping.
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
    /// <summary>
    /// Report provider whose one public entry point is GetReportData; ReportName and GetMapping are
    /// overrides of DataProviderBase members.
    /// </summary>
    public class OutletBaseDataProvider :  DataProviderBase
    {
        /// <summary>
        /// This string is both the key used to find the table inside OutletBaseDataSet and the
        /// table name of the mapping, so it must equal the typed table's name. If it does not,
        /// ds.Tables[ReportName] yields null and setting MinimumCapacity throws a
        /// NullReferenceException, which the SystemException handler turns into a report building
        /// error.
        /// </summary>
        public override string ReportName {
            get { return "OutletBase"; }
        }
        #region GetData

        /// <summary>
        /// Returns data for report "Outlet Base"
        /// </summary>
        /// <param name="startDate">start of date range</param>
        /// <param name="endDate">emd of date range</param>
        /// <param name="merchList">merchandiser list collecction</param>
        /// <returns>ReportEntriesDataTable</returns>
        public OutletBaseDataSet.ReportEntriesDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // The dataset is created outside the try so that the OutOfMemoryException handler can
            // dispose it; on success it is not disposed, because the returned table still belongs
            // to it.
            var ds = new OutletBaseDataSet();
            try
            {
                // The connection string comes from DataAccessLayer.ConnectionString through
                // ToString. The using block closes the connection on every exit, including the
                // exceptions handled below.
                using (SqlConnection sqlConn = new SqlConnection(
                    DataAccessLayer.ConnectionString.ToString()))
                {
                    sqlConn.Open();
                    // The literal must match SqlConstants.OutletBase, which names the same
                    // procedure; the two are separate strings, so a rename has to be made in both
                    // places.
                    SqlCommand cmd = new SqlCommand("spDW_SV_OutletBase", sqlConn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000; // 50 minutes
                    // Only merchandiser parameters and the supervisor id are sent. merchList must
                    // not be null, since its Count is read here; a null list throws and surfaces
                    // as the wrapped report error, while an empty list sends a count of 0.
                    cmd.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    cmd.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    // No Size is set on this VarChar parameter, so ADO.NET takes the size from the
                    // length of the string assigned below.
                    cmd.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    cmd.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);
                    cmd.Parameters.Add("@supervisorId", SqlDbType.Int);
                    // DBNull.Value sends SQL NULL for the supervisor id instead of leaving the
                    // parameter out, so the procedure always receives all three parameters.
                    cmd.Parameters["@supervisorId"].Value = DBNull.Value;
                    #region Dictionaries

                    // Each text column gets one dictionary, which is passed to the AddStringValue
                    // extension together with the value read for that column; the returned string
                    // is what goes into the row. The dictionaries are locals, so nothing is shared
                    // between calls or between columns.
                    var externalCodeDict = new Dictionary<string, string>();
                    var subTypeDict = new Dictionary<string, string>();
                    var typeDict = new Dictionary<string, string>();
                    var nameDict = new Dictionary<string, string>();
                    var deliveryDict = new Dictionary<string, string>();
                    var tradingDict = new Dictionary<string, string>();
                    var addressDict = new Dictionary<string, string>();
                    var statusDict = new Dictionary<string, string>();
                    var districtNameDict = new Dictionary<string, string>();
                    var cityNameDict = new Dictionary<string, string>();
                    var directorDict = new Dictionary<string, string>();
                    var proximityFactorDict = new Dictionary<string, string>();
                    var phoneDict = new Dictionary<string, string>();
                    var faxDict = new Dictionary<string, string>();
                    var emailDict = new Dictionary<string, string>();
                    var purchaseManagerDict = new Dictionary<string, string>();
                    var marketingManagerDict = new Dictionary<string, string>();
                    var marketingPhoneDict = new Dictionary<string, string>();
                    var accountantDict = new Dictionary<string, string>();
                    var accountantPhoneDict = new Dictionary<string, string>();
                    var contractNumberDict = new Dictionary<string, string>();
                    var outletAccountDict = new Dictionary<string, string>();
                    var bankCodeDict = new Dictionary<string, string>();
                    var bankNameDict = new Dictionary<string, string>();
                    var bankAddressDict = new Dictionary<string, string>();
                    var zkpoDict = new Dictionary<string, string>();
                    var vatnDict = new Dictionary<string, string>();
                    var ipnDict = new Dictionary<string, string>();
                    var areaInCityDict = new Dictionary<string, string>();
                    var supervisorDict = new Dictionary<string, string>();
                    var merchNameDict = new Dictionary<string, string>();
                    #endregion
                    using (SqlDataReader rdr = cmd.ExecuteReader())
                    {
                        // Rows are built through the untyped DataTable and addressed by column
                        // name strings such as "OutletIDColumn". Each string must match a column
                        // in the typed dataset, or the row indexer throws ArgumentException.
                        DataTable dt = ds.Tables[ReportName];
                        // MinimumCapacity presizes row storage for about 100000 rows, so the table
                        // regrows less while the reader streams. It is not a limit, and rows
                        // beyond it are still added.
                        dt.MinimumCapacity = 100000;
                        // Each reader row becomes one table row. Values are read by ordinal, so
                        // the procedure must return its columns in exactly this order, 0 to 42.
                        // The typed getters do no conversion: GetInt64(0) needs a bigint column,
                        // GetInt32(16) an int and GetDecimal(12) a decimal, otherwise
                        // InvalidCastException.
                        while (rdr.Read())
                        {
                            // Columns read without an IsDBNull check, which is all but 20, 29, 30,
                            // 38 and 39, must never be NULL. GetString or GetDecimal on NULL
                            // throws, and one such row aborts the whole report through the
                            // SystemException handler. For the guarded columns, a NULL skips the
                            // assignment and leaves the cell at the default it got from NewRow.
                            DataRow dr = dt.NewRow();
                            /** OL_id                   */ dr["OutletIDColumn"] = rdr.GetInt64(0);
                            /** OL_Code                 */ dr["OutletExternalCodeColumn"] = externalCodeDict.AddStringValue(rdr.GetString(1));
                            /** OLSubTypeName           */ dr["OutletSubTypeColumn"] = subTypeDict.AddStringValue(rdr.GetString(2));
                            /** OLtype_name             */ dr["OutletTypeColumn"] = typeDict.AddStringValue(rdr.GetString(3));
                            /** OLName                  */ dr["OutletNameColumn"] = nameDict.AddStringValue(rdr.GetString(4));
                            /** OLDeliveryAddress       */ dr["OutletDeliveryAddressColumn"] = deliveryDict.AddStringValue(rdr.GetString(5));
                            /** OLTradingName           */ dr["OutletTradingNameColumn"] = tradingDict.AddStringValue(rdr.GetString(6));
                            /** OLAddress               */ dr["OutletAddressColumn"] = addressDict.AddStringValue(rdr.GetString(7));
                            /** Status                  */ dr["OutletStatusColumn"] = statusDict.AddStringValue(rdr.GetString(8));
                            /** District_Name           */ dr["DistrictNameColumn"] = districtNameDict.AddStringValue(rdr.GetString(9));
                            /** City_Name				*/ dr["CityNameColumn"] = cityNameDict.AddStringValue(rdr.GetString(10));
                            /** OLDirector              */ dr["OutletDirectorColumn"] = directorDict.AddStringValue(rdr.GetString(11));
                            /** PreviousBottledSales    */ dr["PrevMonthBottledSalesColumn"] = rdr.GetDecimal(12);
                            /** PreviousKegSales        */ dr["PrevMonthKegSalesColumn"] = rdr.GetDecimal(13);
                            /** CurrentBottledSales     */ dr["CurMonthBottledSalesColumn"] = rdr.GetDecimal(14);
                            /** CurrentKegSales         */ dr["CurMonthKegSalesColumn"] = rdr.GetDecimal(15);
                            /** FridgeNumber            */ dr["FridgeNumberColumn"] = rdr.GetInt32(16);
                            /** CoolerNumber            */ dr["CoolerNumberColumn"] = rdr.GetInt32(17);
                            /** PlanedVisitsCount       */ dr["PlanedVisitsCountColumn"] = rdr.GetInt32(18);
                            /** TotalVisitsCount        */ dr["TotalVisitsCountColumn"] = rdr.GetInt32(19);
                            /** ProximityFactor         */ if (!rdr.IsDBNull(20)) dr["ProximityFactorColumn"] = proximityFactorDict.AddStringValue(rdr.GetString(20));
                            /** OLTelephone             */ dr["OutletPhoneColumn"] = phoneDict.AddStringValue(rdr.GetString(21));
                            /** OLFax                   */ dr["OutletFaxColumn"] = faxDict.AddStringValue(rdr.GetString(22));
                            /** OLEmail                 */ dr["OutletEmailColumn"] = emailDict.AddStringValue(rdr.GetString(23));
                            /** OLPurchManager          */ dr["OutletPurchaseManagerColumn"] = purchaseManagerDict.AddStringValue(rdr.GetString(24));
                            /** OLMarkManager           */ dr["OutletMarketingManagerColumn"] = marketingManagerDict.AddStringValue(rdr.GetString(25));
                            /** OLMarkManagerPhone      */ dr["OutletMarketingManagerPhoneColumn"] = marketingPhoneDict.AddStringValue(rdr.GetString(26));
                            /** OLAccountant            */ dr["OutletAccountantColumn"] = accountantDict.AddStringValue(rdr.GetString(27));
                            /** OLAccountantPhone       */ dr["OutletAccountantPhoneColumn"] = accountantPhoneDict.AddStringValue(rdr.GetString(28));
                            /** ContractNumber          */ if (!rdr.IsDBNull(29)) dr["ContractNumberColumn"] = contractNumberDict.AddStringValue(rdr.GetString(29));
                            /** ContractDate            */ if (!rdr.IsDBNull(30)) dr["ContractDateColumn"] = rdr.GetDateTime(30);
                            /** RR       */ dr["OutletAccountColumn"] = outletAccountDict.AddStringValue(rdr.GetString(31));
                            /** BankCode                */ dr["BankCodeColumn"] = bankCodeDict.AddStringValue(rdr.GetString(32));
                            /** BankName                */ dr["BankNameColumn"] = bankNameDict.AddStringValue(rdr.GetString(33));
                            /** BankAddress             */ dr["BankAddressColumn"] = bankAddressDict.AddStringValue(rdr.GetString(34));
                            /** ZKPO                    */ dr["ZKPOColumn"] = zkpoDict.AddStringValue(rdr.GetString(35));
                            /** VATN                    */ dr["VATNColumn"] = vatnDict.AddStringValue(rdr.GetString(36));
                            /** IPN                     */ dr["IPNColumn"] = ipnDict.AddStringValue(rdr.GetString(37));
                            /** OLSize                  */ if (!rdr.IsDBNull(38)) dr["OutletSizeColumn"] = rdr.GetDecimal(38);
                            /** OLWHSize                */ if (!rdr.IsDBNull(39)) dr["OutletWarehouseSizeColumn"] = rdr.GetDecimal(39);
                            /** Area_Name               */ dr["AreaInCityColumn"] = areaInCityDict.AddStringValue(rdr.GetString(40));
                            /** Supervisor_name         */ dr["SupervisorNameColumn"] = supervisorDict.AddStringValue(rdr.GetString(41));
                            /** MerchName               */ dr["MerchandiserNameColumn"] = merchNameDict.AddStringValue(rdr.GetString(42));
                            // The row is added only after all 43 columns are set, so a read that
                            // fails midway never leaves a half-filled row in the table.
                            dt.Rows.Add(dr);
                        }
                        // AcceptChanges moves every added row from Added to Unchanged, so the
                        // returned table shows no pending changes; for example, GetChanges returns
                        // null.
                        dt.AcceptChanges();
                        rdr.Close();
                    }
                }
            } catch (OutOfMemoryException)
            {
                // Out of memory is handled apart from other errors: the partly filled dataset is
                // released and the original exception is rethrown unchanged, keeping its stack
                // trace. This catch must stay before the SystemException one, because
                // OutOfMemoryException derives from SystemException.
                ds.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // Any other SystemException is replaced by a new SystemException, whose message is
                // Resource.ReportBuildingError formatted with the report name and the original
                // message. That covers a SqlException, an InvalidCastException or a NULL in a
                // required column. The original is not attached as InnerException, so only its
                // message text survives. Exceptions outside SystemException pass through
                // unchanged.
                throw new SystemException(string.Format(Resource.ReportBuildingError, ReportName, ex.Message));
            }
            // This is reached only after every row was read; the caller gets the typed table,
            // which remains part of ds.
            return ds.ReportEntries;
        }
        #endregion
        #region GetMapping
        /// <summary>
        /// Both source and dataset table are named ReportName, and each column pair maps a
        /// procedure result column name to a dataset column name.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping tableMapping = new DataTableMapping();
            tableMapping.SourceTable = ReportName;
            tableMapping.DataSetTable = ReportName;
            // The prebuilt DataColumnMapping members go in first, then the pairs below. The
            // collection rejects a second mapping for the same source column name, so each column
            // must be mapped either in this array or with Add, never both.
            tableMapping.ColumnMappings.AddRange(new DataColumnMapping[] {
                      OL_id
                    , OL_Code
                    , OLSubTypeName
                    , OLtype_name
                    , OLName
                    , OLDeliveryAddress
                    , OLTradingName
                    , OLAddress
                    , OutletsSatus
                    , District_Name
                    , City_Name
                    , Supervisor_name
                    , MerchName
                    , Area_Name
                    , ProximityFactor
                    });
            // Each Add maps a procedure column name, the one noted beside the reads in
            // GetReportData, to the dataset column that GetReportData fills. For example, RR maps
            // to OutletAccountColumn, which is filled from ordinal 31.
            tableMapping.ColumnMappings.Add("OLDirector", "OutletDirectorColumn");
            tableMapping.ColumnMappings.Add("PreviousBottledSales", "PrevMonthBottledSalesColumn");
            tableMapping.ColumnMappings.Add("PreviousKegSales", "PrevMonthKegSalesColumn");
            tableMapping.ColumnMappings.Add("CurrentBottledSales", "CurMonthBottledSalesColumn");
            tableMapping.ColumnMappings.Add("CurrentKegSales", "CurMonthKegSalesColumn");
            tableMapping.ColumnMappings.Add("FridgeNumber", "FridgeNumberColumn");
            tableMapping.ColumnMappings.Add("PlanedVisitsCount", "PlanedVisitsCountColumn");
            tableMapping.ColumnMappings.Add("TotalVisitsCount", "TotalVisitsCountColumn");
            tableMapping.ColumnMappings.Add("OLTelephone", "OutletPhoneColumn");
            tableMapping.ColumnMappings.Add("OLFax", "OutletFaxColumn");
            tableMapping.ColumnMappings.Add("OLEmail", "OutletEmailColumn");
            tableMapping.ColumnMappings.Add("OLPurchManager", "OutletPurchaseManagerColumn");
            tableMapping.ColumnMappings.Add("OLMarkManager", "OutletMarketingManagerColumn");
            tableMapping.ColumnMappings.Add("OLMarkManagerPhone", "OutletMarketingManagerPhoneColumn");
            tableMapping.ColumnMappings.Add("OLAccountant", "OutletAccountantColumn");
            tableMapping.ColumnMappings.Add("OLAccountantPhone", "OutletAccountantPhoneColumn");
            tableMapping.ColumnMappings.Add("ContractNumber", "ContractNumberColumn");
            tableMapping.ColumnMappings.Add("ContractDate", "ContractDateColumn");
            tableMapping.ColumnMappings.Add("RR", "OutletAccountColumn");
            tableMapping.ColumnMappings.Add("BankCode", "BankCodeColumn");
            tableMapping.ColumnMappings.Add("BankName", "BankNameColumn");
            tableMapping.ColumnMappings.Add("BankAddress", "BankAddressColumn");
            tableMapping.ColumnMappings.Add("ZKPO", "ZKPOColumn");
            tableMapping.ColumnMappings.Add("VATN", "VATNColumn");
            tableMapping.ColumnMappings.Add("IPN", "IPNColumn");
            tableMapping.ColumnMappings.Add("OLSize", "OutletSizeColumn");
            tableMapping.ColumnMappings.Add("OLWHSize", "OutletWarehouseSizeColumn");
            // CoolerNumber is mapped last although it is read at ordinal 17; the order of the
            // mappings does not follow the order of the result columns.
            tableMapping.ColumnMappings.Add("CoolerNumber", "CoolerNumberColumn");
            return tableMapping;
        }
        #endregion
    }
}
