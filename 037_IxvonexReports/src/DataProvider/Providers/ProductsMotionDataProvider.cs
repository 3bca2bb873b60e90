/*
 * Builds the products motion report table for a date range and a set of merchandisers.
 * GetReportData runs the stored procedure spDW_SV_MotionOfProducts over its own SQL connection
 * with date, merchandiser and supervisor parameters. It reads each result row by ordinal into the
 * typed dataset's table named by ReportName and returns that table. Text columns go through
 * per-column dictionaries before they are stored, while dates, volumes, quantities and flags are
 * copied directly. GetMapping lists source-to-dataset column names as a table mapping;
 * out-of-memory failures are rethrown after disposal, and other system errors are wrapped in a
 * report-building message.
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
    /// Represents Products Motion report data provider class.
    /// </summary>
    public class ProductsMotionDataProvider : DataProviderBase
    {
        /// <summary>
        /// Names the dataset table that GetReportData fills and that GetMapping uses as source and
        /// target table; it also appears in the wrapped error message.
        /// </summary>
        public override string ReportName
        {
            get
            {
                return "ProductsMotion";
            }
        }

        /// <summary>
        /// Gets the Products Motion report dataset.
        /// </summary>
        /// <param name="startDate">The lower date limit.</param>
        /// <param name="endDate">The upper date limit.</param>
        /// <param name="merchList">The merchandisers list.</param>
        /// <returns>The Products Motion report dataset.</returns>
        public ProductsMotionDataSet.ReportEntriesDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            // Created outside the try so the out-of-memory handler can reach and dispose it.
            var dt = new ProductsMotionDataSet();
            try
            {
              
                // The using block disposes the connection whether the read finishes or throws.
                using (var conn = new SqlConnection(DataAccessLayer.ConnectionString.ToString()))
                {
                    conn.Open();

                    // A timeout of 3000 seconds gives the procedure up to 50 minutes to return.
                    var comm = new SqlCommand("spDW_SV_MotionOfProducts", conn);
                    comm.CommandType = CommandType.StoredProcedure;
                    comm.CommandTimeout = 3000;
                    comm.Parameters.Add("@lowerDate", SqlDbType.DateTime);
                    comm.Parameters["@lowerDate"].Value = startDate;

                    comm.Parameters.Add("@upperDate", SqlDbType.DateTime);
                    comm.Parameters["@upperDate"].Value = endDate;
                    // @merchandisersCnt and @merchandisersIDs describe the same list. An empty
                    // list sends a count of 0, and a null list throws at Count, which ends as a
                    // wrapped report error.
                    comm.Parameters.Add("@merchandisersCnt", SqlDbType.Int);
                    comm.Parameters["@merchandisersCnt"].Value = merchList.Count;
                    comm.Parameters.Add("@merchandisersIDs", SqlDbType.VarChar);
                    comm.Parameters["@merchandisersIDs"].Value = GetMerchandiserIDs(merchList);

                    //supervisors filter
                    comm.Parameters.Add("@supervisorId", SqlDbType.Int);
                    // The supervisor parameter is sent as SQL NULL.
                    comm.Parameters["@supervisorId"].Value = DBNull.Value;

                    #region Create Dictionaries

                    // Dictionaries for the text columns, each living only for this call; values
                    // pass through AddStringValue before they are written to the row.
                    var supervisorsList = new Dictionary<string, string>();
                    var outletTypeList = new Dictionary<string, string>();
                    var merchsList = new Dictionary<string, string>();
                    var merchsStatusList = new Dictionary<string, string>();
                    var olIdList = new Dictionary<string, string>();
                    var outletStatusList = new Dictionary<string, string>();
                    var custList = new Dictionary<string, string>();
                    var externalCodeList = new Dictionary<string, string>();
                    var prodGroupList = new Dictionary<string, string>();
                    var prodTypeList = new Dictionary<string, string>();
                    var regionList = new Dictionary<string, string>();
                    var areaList = new Dictionary<string, string>();
                    var territoryList = new Dictionary<string, string>();
                    var productList = new Dictionary<string, string>();
                    var unitNameList = new Dictionary<string, string>();
                    var packingTypeList = new Dictionary<string, string>();
                    var cityList = new Dictionary<string, string>();
                    var districtList = new Dictionary<string, string>();
                    var outletSubTypeList = new Dictionary<string, string>();
                    var outletNameList = new Dictionary<string, string>();
                    var outletTradingNameList = new Dictionary<string, string>();
                    var olAddressList = new Dictionary<string, string>();
                    var olDeliveryAddress = new Dictionary<string, string>();
                    var cnList = new Dictionary<string, string>();
                    var pfList = new Dictionary<string, string>();
                    var pList = new Dictionary<string, string>();
                    #endregion
                            
                    // ExecuteReader runs the procedure; the reader is disposed together with this
                    // block, before the connection.
                    using (var dr = comm.ExecuteReader())
                    {
                        DataTable reportTable = dt.Tables[this.ReportName];
                        // Pre-sizes storage for 100000 rows; this is a hint, not a limit.
                        reportTable.MinimumCapacity = 100000;
                        while (dr.Read())
                        {
                            DataRow dRow = reportTable.NewRow();

                            // Ordinals must follow the procedure's result order exactly. Those
                            // read without an IsDBNull guard (0 to 3, 5, 7 to 10, 12 and 14 to 27)
                            // must never be NULL, or the typed getter throws and the whole report
                            // fails.
                            dRow["CustomerNameColumn"] = custList.AddStringValue(dr.GetString(0));
                            dRow["SupervisorNameColumn"] = supervisorsList.AddStringValue(dr.GetString(1));
                            dRow["CityNameColumn"] = cityList.AddStringValue(dr.GetString(2));
                            dRow["DistrictNameColumn"] = districtList.AddStringValue(dr.GetString(3));
                            // Guarded columns such as this one stay unassigned for a NULL, so the
                            // row keeps the column default rather than an empty string.
                            if (!dr.IsDBNull(4))
                            {
                                dRow["RegionNameColumn"] = regionList.AddStringValue(dr.GetString(4));
                            }

                            dRow["AreaNameColumn"] = areaList.AddStringValue(dr.GetString(5));
                            if (!dr.IsDBNull(6))
                            {
                                dRow["TerritoryTypeColumn"] = territoryList.AddStringValue(dr.GetString(6));
                            }

                            dRow["MerchandiserNameColumn"] = merchsList.AddStringValue(dr.GetString(7));
                            dRow["MerchandiserStatusColumn"] = merchsStatusList.AddStringValue(dr.GetString(8));
                            // The order date is stored as the DateTime the reader returns, without
                            // conversion.
                            dRow["OrderDateColumn"] = dr.GetDateTime(9);
                            // Volumes must arrive as SQL decimals. GetDecimal throws an invalid
                            // cast for another numeric type such as float, and that exception is
                            // then wrapped as a report error.
                            dRow["OrderedProductVolumeColumn"] = dr.GetDecimal(10);

                            dRow["SaledOrderedProductVolumeColumn"] = dr.GetDecimal(12);
                            dRow["ToTakeOffProductVolumeColumn"] = dr.GetDecimal(14);
                            dRow["RemainsProductVolumeColumn"] = dr.GetDecimal(15);
                            dRow["WithoutOrderColumn"] = dr.GetDecimal(16);
                            dRow["OverOrderedColumn"] = dr.GetDecimal(17);
                            // The outlet ID is read as a 64-bit integer, while the product ID
                            // further down uses 32 bits. The two result columns must therefore be
                            // bigint and int respectively, since the reader does not convert
                            // between them.
                            dRow["OutletIDColumn"] = dr.GetInt64(18);
                            dRow["OutletExternalCodeColumn"] = externalCodeList.AddStringValue(dr.GetString(19));
                            dRow["OutletStatusColumn"] = outletStatusList.AddStringValue(dr.GetString(20));
                            dRow["OutletTypeColumn"] = outletTypeList.AddStringValue(dr.GetString(21));
                            dRow["OutletSubTypeColumn"] = outletSubTypeList.AddStringValue(dr.GetString(22));
                            dRow["OutletNameColumn"] = outletNameList.AddStringValue(dr.GetString(23));
                            dRow["OutletDeliveryAddressColumn"] = olDeliveryAddress.AddStringValue(dr.GetString(24));
                            dRow["OutletTradingNameColumn"] = outletTradingNameList.AddStringValue(dr.GetString(25));
                            dRow["OutletAddressColumn"] = olAddressList.AddStringValue(dr.GetString(26));
                            dRow["ProductIDColumn"] = dr.GetInt32(27);
                            if (!dr.IsDBNull(28))
                            {
                                dRow["ProductNameColumn"] = productList.AddStringValue(dr.GetString(28));
                            }

                            if (!dr.IsDBNull(29))
                            {
                                dRow["ProductGroupNameColumn"] = prodGroupList.AddStringValue(dr.GetString(29));
                            }

                            if (!dr.IsDBNull(30))
                            {
                                dRow["ProductTypeNameColumn"] = prodTypeList.AddStringValue(dr.GetString(30));
                            }

                            if (!dr.IsDBNull(31))
                            {
                                dRow["UnitNameColumn"] = unitNameList.AddStringValue(dr.GetString(31));
                            }

                            if (!dr.IsDBNull(32))
                            {
                                dRow["PackingCapacityColumn"] = dr.GetDecimal(32);
                            }

                            if (!dr.IsDBNull(33))
                            {
                                dRow["PackingTypeColumn"] = packingTypeList.AddStringValue(dr.GetString(33));
                            }

                            if (!dr.IsDBNull(34))
                            {
                                dRow["ProductCnNameColumn"] = cnList.AddStringValue(dr.GetString(34));
                            }

                            if (!dr.IsDBNull(36))
                            {
                                dRow["ProximityFactorColumn"] = pfList.AddStringValue(dr.GetString(36));
                            }

                            if (!dr.IsDBNull(37))
                            {
                                dRow["PopulationColumn"] = pList.AddStringValue(dr.GetString(37));
                            }

                            if (!dr.IsDBNull(39))
                            {
                                dRow["RecomendProductVolumeColumn"] = dr.GetDecimal(39);
                            }

                            if (!dr.IsDBNull(40))
                            {
                                dRow["RecomendProductQtyColumn"] = dr.GetDecimal(40);
                            }

                            // The recommended-order and top flags at ordinals 41, 42 and 43 are
                            // stored as the integers read, with no conversion to true or false.
                            if (!dr.IsDBNull(41))
                            {
                                dRow["UseRecommnededOrderColumn"] = dr.GetInt32(41);
                            }
                            // Reads ordinal 10 again, so this column holds the same decimal as
                            // OrderedProductVolumeColumn; it has no null guard.
                            dRow["VolumeRecommnededOrderColumn"] = dr.GetDecimal(10);
                            if (!dr.IsDBNull(42))
                            {
                                dRow["IsRecommendedOrderColumn"] = dr.GetInt32(42);
                            }

                            if (!dr.IsDBNull(43))
                            {
                                dRow["IsTopColumn"] = dr.GetInt32(43);
                            }

                            // Quantities at ordinals 11 and 38 are assigned after the other
                            // columns. Order of assignment within a row does not matter because
                            // each line writes a different column; only the ordinal must match the
                            // procedure.
                            if (!dr.IsDBNull(11))
                            {
                                dRow["OrderedProductQtyColumn"] = dr.GetDecimal(11);
                            }
                            if(!dr.IsDBNull(38))
                            {
                                dRow["RemainsProductQtyColumn"] = dr.GetDecimal(38);
                            }

                            // Ordinal 45 is the highest read, so the procedure must return at
                            // least 46 columns, or IsDBNull(45) throws IndexOutOfRangeException.
                            if (!dr.IsDBNull(45))
                            {
                                dRow["RecOrderCountColumn"] = dr.GetInt32(45);
                            }

                            // A row joins the table only when complete; an exception midway
                            // discards that row and ends the whole read.
                            reportTable.Rows.Add(dRow);
                        }
                        
                        // AcceptChanges leaves all rows Unchanged, so the returned table carries
                        // no pending changes.
                        reportTable.AcceptChanges();
                        dr.Close();
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                // Caught before SystemException, from which it derives; disposal releases the
                // partly filled dataset, and throw keeps the original exception and its stack.
                dt.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                // Any other SystemException becomes a new one formatted from ReportBuildingError
                // with the report name and only the original message text.
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }

            return dt.ReportEntries;
        }

        /// <summary>
        /// Builds the mapping of procedure column names onto dataset column names, with both table
        /// names set to ReportName; the predefined mapping members come first and the explicit
        /// pairs follow.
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
                        OLTradingName, OLAddress, City_Name, District_Name, OL_id, OL_Code, OutletsSatus, Cust_Name,
                        Region_Name, Merch_Id, MerchandiserStatus, Product_Id, ProductName, ProdGroupName, ProdTypeName,
                        Area_Name, Territory_Type, Unit_Name, Packing_Capacity, Packing_Type, ProductCnName,
                        ProximityFactor, Population
                    });
            // Each explicit pair names a date or volume column; the dataset name is the source
            // name plus the Column suffix.
            mapping.ColumnMappings.Add("SaleDate", "SaleDateColumn");
            mapping.ColumnMappings.Add("OrderDate", "OrderDateColumn");
            mapping.ColumnMappings.Add("OrderedProductVolume", "OrderedProductVolumeColumn");
            mapping.ColumnMappings.Add("SaledOrderedProductVolume", "SaledOrderedProductVolumeColumn");
            mapping.ColumnMappings.Add("ToTakeOffProductVolume", "ToTakeOffProductVolumeColumn");
            mapping.ColumnMappings.Add("RemainsProductVolume", "RemainsProductVolumeColumn");
            mapping.ColumnMappings.Add("WithoutOrder", "WithoutOrderColumn");
            mapping.ColumnMappings.Add("OverOrdered", "OverOrderedColumn");
            return mapping;
        }
    }
}
