/*
 * Builds the visits analysis table by calling spDW_SV_VisitsAnalysisNew for a date range, a
 * merchandiser list and a NULL supervisor. Each reader row is copied by ordinal into the typed
 * table, with columns 2, 3 and 11 to 19 allowed to be NULL. Repeated text goes through per-call
 * dictionaries so equal strings share one instance. A SystemException, SqlException included,
 * becomes a new SystemException carrying the localized report error; out-of-memory disposes the
 * DataSet first. GetMapping builds its mapping from the base class fields, and GetReportData does
 * not use it.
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

namespace Ixvonex.Reports.DataProvider.Providers
{
    public class VisitsAnalysisNewDataProvider : DataProviderBase
    {
        public override string ReportName
        {
            // The same literal is used for the table lookup in GetReportData and for both sides of
            // the table mapping in GetMapping.
            get { return "VisitsAnalysis"; }
        }

        public VisitsAnalysisNewDataSet.ReportEntriesDataTable GetReportData(
            DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            VisitsAnalysisNewDataSet reportData = new VisitsAnalysisNewDataSet();

            try
            {
                using (SqlConnection conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    SqlCommand cmd = new SqlCommand("spDW_SV_VisitsAnalysisNew", conn);
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandTimeout = 3000;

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

                    // Thirteen dictionaries, one per repeated text column, each scoped to this
                    // call.
                    Dictionary<string, string> supervisor_name = new Dictionary<string, string>();
                    Dictionary<string, string> merchName = new Dictionary<string, string>();
                    Dictionary<string, string> oltype_name = new Dictionary<string, string>();
                    Dictionary<string, string> oLSubTypeName = new Dictionary<string, string>();
                    Dictionary<string, string> oLName = new Dictionary<string, string>();
                    Dictionary<string, string> oLAddress = new Dictionary<string, string>();
                    Dictionary<string, string> oL_Code = new Dictionary<string, string>();
                    Dictionary<string, string> productGroupName = new Dictionary<string, string>();
                    Dictionary<string, string> productTypeName = new Dictionary<string, string>();
                    Dictionary<string, string> unitName = new Dictionary<string, string>();
                    Dictionary<string, string> packingType = new Dictionary<string, string>();
                    Dictionary<string, string> productCnName = new Dictionary<string, string>();
                    Dictionary<string, string> proximityFactor = new Dictionary<string, string>();

                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // An unknown table name returns null, and the NullReferenceException that
                        // follows is rethrown as the wrapped report error.
                        DataTable sqlTable = reportData.Tables[ReportName];
                        // Preallocates room for 100000 rows before reading.
                        sqlTable.MinimumCapacity = 100000;

                        while (dr.Read())
                        {
                            DataRow row = sqlTable.NewRow();

                            // Ordinals 0 (supervisor) and 1 (merchandiser) are required strings. A
                            // NULL throws SqlNullValueException, a SystemException that aborts the
                            // report.
                            row["SupervisorNameColumn"] = supervisor_name.AddStringValue(dr.GetString(0));
                            row["MerchandiserNameColumn"] = merchName.AddStringValue(dr.GetString(1));
                            // Visit counts at ordinals 2 and 3 are optional and must be bigint
                            // when present, because GetInt64 throws InvalidCastException on other
                            // integer types.
                            if (!dr.IsDBNull(2))
                                row["OutletVisitedNumberColumn"] = dr.GetInt64(2);
                            if (!dr.IsDBNull(3))
                                row["OutletVisitedIsEffectiveColumn"] = dr.GetInt64(3);                            
                            // Schedule (4) and outlet id (5) are required bigint values, so a NULL
                            // here aborts the report.
                            row["OLScheduleColumn"] = dr.GetInt64(4);
                            row["OutletIDColumn"] = dr.GetInt64(5);
                            // Ordinals 6 to 10 are required strings: code, type, subtype, outlet
                            // name and delivery address.
                            row["OutletExternalCodeColumn"] = oL_Code.AddStringValue(dr.GetString(6));
                            row["OutletTypeColumn"] = oltype_name.AddStringValue(dr.GetString(7));
                            row["OutletSubTypeColumn"] = oLSubTypeName.AddStringValue(dr.GetString(8));
                            row["OutletNameColumn"] = oLName.AddStringValue(dr.GetString(9));
                            row["OutletDeliveryAddressColumn"] = oLAddress.AddStringValue(dr.GetString(10));
                            // Ordinals 11 to 19 are optional product and planning values. Each
                            // NULL leaves its cell at the column default.
                            if (!dr.IsDBNull(11))
                                row["ProductGroupNameColumn"] = productGroupName.AddStringValue(dr.GetString(11));
                            if (!dr.IsDBNull(12))
                                row["ProductTypeNameColumn"] = productTypeName.AddStringValue(dr.GetString(12));
                            if (!dr.IsDBNull(13))
                                row["UnitNameColumn"] = unitName.AddStringValue(dr.GetString(13));
                            // Packing capacity is read as a decimal and stored directly, so it
                            // does not go through a dictionary.
                            if (!dr.IsDBNull(14))
                                row["PackingCapacityColumn"] = dr.GetDecimal(14);
                            if (!dr.IsDBNull(15))
                                row["PackingTypeColumn"] = packingType.AddStringValue(dr.GetString(15));
                            if (!dr.IsDBNull(16))
                                row["ProductCnNameColumn"] = productCnName.AddStringValue(dr.GetString(16));
                            // The proximity factor arrives as a string and shares instances
                            // through its own dictionary.
                            if (!dr.IsDBNull(17))
                                row["ProximityFactorColumn"] = proximityFactor.AddStringValue(dr.GetString(17));
                            // Planned counts at ordinals 18 and 19 must be bigint when not NULL.
                            if (!dr.IsDBNull(18))
                                row["PLANNEDColumn"] = dr.GetInt64(18);
                            if (!dr.IsDBNull(19))
                                row["EFFECTIVEPLANNEDColumn"] = dr.GetInt64(19);
                            sqlTable.Rows.Add(row);
                        }

                        // Marks every loaded row Unchanged before the table is returned.
                        sqlTable.AcceptChanges();

                        dr.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Frees the partly filled DataSet before the out-of-memory exception propagates.
                reportData.Dispose();
                throw;
            }
            catch (SystemException ex) 
            {
                // Only the original message survives inside the localized text, so the original
                // exception type is not kept.
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }

            // Returns the typed ReportEntries table of the same DataSet.
            return reportData.ReportEntries;
        }

        /// <summary>
        /// Both SourceTable and DataSetTable are set to ReportName, so Fill reading a result table
        /// of that name writes into the DataSet table of the same name.
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping tableMapping = new DataTableMapping();
            
            tableMapping.SourceTable = this.ReportName;
            tableMapping.DataSetTable = this.ReportName;
            
            // New mappings are built from each field's two names, so the shared field objects are
            // not placed in this collection.
            tableMapping.ColumnMappings.Add(Supervisor_name.SourceColumn, Supervisor_name.DataSetColumn);
            tableMapping.ColumnMappings.Add(MerchName.SourceColumn, MerchName.DataSetColumn);
            tableMapping.ColumnMappings.Add(OLtype_name.SourceColumn, OLtype_name.DataSetColumn);
            tableMapping.ColumnMappings.Add(OLSubTypeName.SourceColumn, OLSubTypeName.DataSetColumn);
            // The field OLTradingName maps source OLName to OutletNameColumn, the same cell the
            // reader fills from ordinal 9.
            tableMapping.ColumnMappings.Add(OLTradingName.SourceColumn, OLTradingName.DataSetColumn);
            tableMapping.ColumnMappings.Add(OLDeliveryAddress.SourceColumn, OLDeliveryAddress.DataSetColumn);
            tableMapping.ColumnMappings.Add(City_Name.SourceColumn, City_Name.DataSetColumn);
            tableMapping.ColumnMappings.Add(OL_id.SourceColumn, OL_id.DataSetColumn);
            tableMapping.ColumnMappings.Add(OL_Code.SourceColumn, OL_Code.DataSetColumn);
            tableMapping.ColumnMappings.Add(ProdGroupName.SourceColumn, ProdGroupName.DataSetColumn);
            tableMapping.ColumnMappings.Add(ProdTypeName.SourceColumn, ProdTypeName.DataSetColumn);
            tableMapping.ColumnMappings.Add(Unit_Name.SourceColumn, Unit_Name.DataSetColumn);
            tableMapping.ColumnMappings.Add(Packing_Capacity.SourceColumn, Packing_Capacity.DataSetColumn);
            tableMapping.ColumnMappings.Add(Packing_Type.SourceColumn, Packing_Type.DataSetColumn);
            tableMapping.ColumnMappings.Add(ProductCnName.SourceColumn, ProductCnName.DataSetColumn);
            tableMapping.ColumnMappings.Add(ProximityFactor.SourceColumn, ProximityFactor.DataSetColumn);
            tableMapping.ColumnMappings.Add(OLSchedule.SourceColumn, OLSchedule.DataSetColumn);
            // These four columns have no base-class field, so their source and DataSet names are
            // written here directly.
            tableMapping.ColumnMappings.Add("OL_Visited", "OutletVisitedNumberColumn");
            tableMapping.ColumnMappings.Add("OL_Visited_IsEffective", "OutletVisitedIsEffectiveColumn");
            tableMapping.ColumnMappings.Add("PLANNED", "PLANNEDColumn");
            tableMapping.ColumnMappings.Add("EffectivePlanned", "EFFECTIVEPLANNEDColumn");

            return tableMapping;
        }

    }
}
