/*
 * Builds the TurnoverByTare table by calling [Debt].[sp_turnover] for a date range, a merchandiser
 * list and a NULL supervisor, then copying each result row by ordinal into the typed table.
 * Repeated text values go through per-call dictionaries so equal strings share one instance. A
 * SystemException, SqlException included, is rethrown as a new SystemException carrying the
 * localized report error, while out-of-memory disposes the DataSet and propagates unchanged.
 * GetMapping describes the same columns for adapter-based filling, which GetReportData does not
 * use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataProvider.Entities;
using Ixvonex.Reports.Localization;
using Ixvonex.Reports.ModelDataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider.Services;
using Ixvonex.Reports.SVReport;

namespace Ixvonex.Reports.DataProvider.Providers
{
    public class TurnoverByTareDataProvider : DataProviderBase
    {
        public override string ReportName
        {
            // The enum member's name doubles as the DataSet table name used in the lookup below,
            // so both must match.
            get { return ReportType.TurnoverByTare.ToString(); }
        }

        public TurnoverByTareDataSet.TurnoverByTareDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            TurnoverByTareDataSet reportData = new TurnoverByTareDataSet();

            try
            {
                using (SqlConnection conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    // The procedure is schema-qualified, and the brackets quote each part as an
                    // identifier.
                    SqlCommand cmd = new SqlCommand("[Debt].[sp_turnover]", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000;

                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.Add("@lowerDate", System.Data.SqlDbType.DateTime);
                    cmd.Parameters["@lowerDate"].Value = startDate;
                    cmd.Parameters.Add("@upperDate", System.Data.SqlDbType.DateTime);
                    cmd.Parameters["@upperDate"].Value = endDate;
                    cmd.Parameters.Add("@merchandisersCnt", System.Data.SqlDbType.Int);
                    cmd.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    cmd.Parameters.Add("@merchandisersIDs", System.Data.SqlDbType.VarChar);
                    cmd.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);
                    cmd.Parameters.Add("@supervisorId", System.Data.SqlDbType.Int);
                    // DBNull.Value on this Int parameter sends SQL NULL as @supervisorId.
                    cmd.Parameters["@supervisorId"].Value = DBNull.Value;

                    // Each dictionary holds one text column's distinct values for this call only.
                    Dictionary<string, string> outletName = new Dictionary<string, string>();
                    Dictionary<string, string> supervisor_name = new Dictionary<string, string>();
                    Dictionary<string, string> outletAddr = new Dictionary<string, string>();
                    Dictionary<string, string> merchanName = new Dictionary<string, string>();
                    Dictionary<string, string> tare = new Dictionary<string, string>();
                    Dictionary<string, string> tareType = new Dictionary<string, string>();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {

                        // An unknown table name yields null here. The resulting
                        // NullReferenceException is a SystemException and surfaces as the wrapped
                        // report error.
                        DataTable sqlTable = reportData.Tables[this.ReportName];
                        // Preallocates room for 100000 rows before the read loop starts.
                        sqlTable.MinimumCapacity = 100000;

                        while (dr.Read())
                        {
                            DataRow row = sqlTable.NewRow();

                            // Ordinals must match the procedure's output: 0 outlet name, 1
                            // address, 2 outlet id (bigint), 3 supervisor, 5 merchandiser, 6 date,
                            // 7 tare and 8 tare type, with 4, 9 and 10 skipped. A NULL or a
                            // different SQL type in any of these throws and aborts the report.
                            row["OutletNameColumn"] = outletName.AddStringValue(dr.GetString(0));
                            row["OutletFactAddressNameColumn"] = outletAddr.AddStringValue(dr.GetString(1));
                            row["OutletIDColumn"] = dr.GetInt64(2);
                            row["SupervisorNameColumn"] = supervisor_name.AddStringValue(dr.GetString(3));
                            row["MerchandiserNameColumn"] = merchanName.AddStringValue(dr.GetString(5));
                            row["DateColumn"] = dr.GetDateTime(6);
                            row["TareColumn"] = tare.AddStringValue(dr.GetString(7));
                            row["TareTypeColumn"] = tareType.AddStringValue(dr.GetString(8));
                            // Only ordinals 11 and 12 may be NULL, leaving the cell at its
                            // default. This loop assigns no TurnoverDZColumn value.
                            if (!dr.IsDBNull(11))
                                row["SalesInCountColumn"] = dr.GetDecimal(11);
                            if (!dr.IsDBNull(12))
                                row["DZColumn"] = dr.GetDecimal(12);
                            sqlTable.Rows.Add(row);
                        }
                        // Marks every loaded row Unchanged, so the returned table has no pending
                        // changes.
                        sqlTable.AcceptChanges();
                        dr.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Frees the partly filled DataSet before the out-of-memory exception continues.
                reportData.Dispose();
                throw;
            }
            catch (SystemException ex) { throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message)); }

            // Returns the typed table that the lookup by ReportName filled.
            return reportData.TurnoverByTare;
        }

        /// <summary>
        /// Builds a table mapping named after a fresh TurnoverByTareDataSet's table, with eleven
        /// source-to-column pairs; GetReportData does not call it.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            TurnoverByTareDataSet reportData = new TurnoverByTareDataSet();
            DataTableMapping tableMapping = new DataTableMapping();
            TurnoverByTareDataSet.TurnoverByTareDataTable t = reportData.TurnoverByTare;

            tableMapping.SourceTable = t.TableName;
            tableMapping.DataSetTable = t.TableName;
            tableMapping.ColumnMappings.Add("OLName", "OutletNameColumn");
            tableMapping.ColumnMappings.Add("OLAddress", "OutletFactAddressNameColumn");
            tableMapping.ColumnMappings.Add("ol_id", "OutletIDColumn");
            tableMapping.ColumnMappings.Add("Supervisor_name", "SupervisorNameColumn");
            tableMapping.ColumnMappings.Add("MerchName", "MerchandiserNameColumn");
            tableMapping.ColumnMappings.Add("date", "DateColumn");
            tableMapping.ColumnMappings.Add("tare", "TareColumn");
            tableMapping.ColumnMappings.Add("typetare", "TareTypeColumn");
            tableMapping.ColumnMappings.Add("salesincount1", "SalesInCountColumn");
            tableMapping.ColumnMappings.Add("debtincount1", "DZColumn");
            tableMapping.ColumnMappings.Add("turnover", "TurnoverDZColumn");

            return tableMapping;
        }

    }
}
