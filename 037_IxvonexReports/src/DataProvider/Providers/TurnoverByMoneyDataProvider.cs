/*
 * Builds the TurnoverByMoney table by calling spDW_SV_TurnoverByMoney for a date range and a
 * merchandiser list, then copying each result row by column position into the typed table.
 * Repeated text goes through per-call dictionaries so equal strings share one instance across
 * rows. Any SystemException, including SqlException, is rethrown as a new SystemException carrying
 * the localized report error; out-of-memory disposes the DataSet and propagates unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider.Entities;
using Ixvonex.Reports.Localization;
using Ixvonex.Reports.ModelDataProvider.Services;
using Ixvonex.Reports.SVReport;

namespace Ixvonex.Reports.DataProvider.Providers
{
    public class TurnoverByMoneyDataProvider : DataProviderBase
    {
        public override string ReportName
        {
            // The enum member's name is also the table name looked up in GetReportData, so the two
            // must stay equal.
            get { return ReportType.TurnoverByMoney.ToString(); }
        }

        public TurnoverByMoneyDataSet.TurnoverByMoneyDataTable GetReportData(
            DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            TurnoverByMoneyDataSet reportData = new TurnoverByMoneyDataSet();
            TurnoverByMoneyDataSet.TurnoverByMoneyDataTable turnoverByMoney = reportData.TurnoverByMoney;

            try
            {
                using (SqlConnection conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    SqlCommand cmd = new SqlCommand("spDW_SV_TurnoverByMoney", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000;

                    cmd.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                    cmd.Parameters["@lowerDate"].Value = startDate;

                    cmd.Parameters.Add("@upperDate", SqlDbType.DateTime);
                    cmd.Parameters["@upperDate"].Value = endDate;

                    cmd.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    cmd.Parameters["@merchandisersCnt"].Value = merchList.Count;

                    cmd.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    // Packed, fixed-width id string from GetMerchandiserIDs, sent next to
                    // @merchandisersCnt, the list's count.
                    cmd.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);

                    // There is one dictionary per repeated text column, and each lives only for
                    // this call.
                    Dictionary<string, string> outletName = new Dictionary<string, string>();
                    Dictionary<string, string> clientName = new Dictionary<string, string>();
                    Dictionary<string, string> outletAddr = new Dictionary<string, string>();
                    Dictionary<string, string> outletType = new Dictionary<string, string>();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Tables returns null for an unknown name. The NullReferenceException that
                        // follows is a SystemException, so it surfaces as the wrapped report
                        // error.
                        DataTable sqlTable = reportData.Tables[ReportName];
                        // Reserves room for 100000 rows up front so a large result does not make
                        // the table keep growing.
                        sqlTable.MinimumCapacity = 100000;

                        while (dr.Read())
                        {
                            DataRow row = sqlTable.NewRow();

                            // Reads by ordinal, so the procedure's column order must match: 0
                            // outlet name, 1 customer, 2 address, 3 outlet id (bigint), 4 type and
                            // 5 date, with 6 skipped. A NULL or a different SQL type in these
                            // columns throws and aborts the whole report.
                            row["OutletNameColumn"] = outletName.AddStringValue(dr.GetString(0));
                            row["CustomerNameColumn"] = clientName.AddStringValue(dr.GetString(1));
                            row["OutletFactAddressNameColumn"] = outletAddr.AddStringValue(dr.GetString(2));
                            row["OutletIDColumn"] = dr.GetInt64(3);
                            row["OutletTypeColumn"] = outletType.AddStringValue(dr.GetString(4));
                            row["DateColumn"] = dr.GetDateTime(5);
                            // Only ordinals 7 to 9 may be NULL. A NULL leaves that cell at its
                            // column default.
                            if (!dr.IsDBNull(7))
                                row["SalesInMoneyColumn"] = dr.GetDecimal(7);
                            if (!dr.IsDBNull(8))
                                row["DZColumn"] = dr.GetDecimal(8);
                            if (!dr.IsDBNull(9))
                                row["TurnoverDZColumn"] = dr.GetDecimal(9);
                            sqlTable.Rows.Add(row);
                        }
                        // Marks every added row Unchanged, so the returned table shows no pending
                        // changes.
                        sqlTable.AcceptChanges();

                        dr.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                reportData.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // The new exception keeps only the original message. The original type and stack
                // trace are not attached.
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }

            return turnoverByMoney;
        }

        /// <summary>
        /// Names both sides after a fresh typed table's TableName. GetReportData reads by ordinal
        /// and does not apply this mapping.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            TurnoverByMoneyDataSet reportData = new TurnoverByMoneyDataSet();
            DataTableMapping tableMapping = new DataTableMapping();
            TurnoverByMoneyDataSet.TurnoverByMoneyDataTable t = reportData.TurnoverByMoney;

            tableMapping.SourceTable = t.TableName;
            tableMapping.DataSetTable = t.TableName;

            tableMapping.ColumnMappings.Add("OL_id", "OutletIDColumn");
            tableMapping.ColumnMappings.Add("Cust_NAME", "CustomerNameColumn");
            tableMapping.ColumnMappings.Add("OLName", "OutletNameColumn");
            tableMapping.ColumnMappings.Add("OLDeliveryAddress", "OutletFactAddressNameColumn");
            tableMapping.ColumnMappings.Add("ChanelType", "OutletTypeColumn");
            
            tableMapping.ColumnMappings.Add("DateSV", "DateColumn");
            tableMapping.ColumnMappings.Add("SalOutUAH", "SalesInMoneyColumn");
            tableMapping.ColumnMappings.Add("DZ", "DZColumn");
            tableMapping.ColumnMappings.Add("TurnOverUAH", "TurnoverDZColumn");

            return tableMapping;
        }
    }
}
