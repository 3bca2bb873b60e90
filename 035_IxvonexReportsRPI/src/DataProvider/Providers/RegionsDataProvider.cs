/*
 * Loads countries, regions, districts and cities from four stored procedures into one
 * RegionsDataSet, then reshapes that data either as a flat territory table or as a WinForms tree.
 * GetData fills the data set and caches it after the first successful call. GetTerritoryData and
 * GetTree both call GetData and then read the cached tables. They link child rows to parents
 * through the columns CountryIdColumn, RegionIdColumn and DistrictIdColumn. The territory table is
 * built once and cached as well.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.RPI.Localization;
using System.Windows.Forms;
using Ixvonex.Reports.RPI.BaseControls;
using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// The Regions data provider class
    /// </summary>
    public class RegionsDataProvider : DataProviderBase
    {
        #region Properties

        /// <summary>
        /// Gets the name of the data provider module
        /// </summary>
        /// <value>The name of the module</value>
        public override string ModuleName
        {
            get { return "Regions"; }
        }

        #region Country Mapping

        /// <summary>
        /// Each DataColumnMapping pairs a database column with the data set column name that the
        /// rest of the class reads by string literal. For example, Country_id is read back as
        /// "CountryIdColumn".
        /// </summary>
        protected DataTableMapping Country = new DataTableMapping("tblCountry", "Country");
        protected DataColumnMapping CountryId = new DataColumnMapping("Country_id", "CountryIdColumn");
        protected DataColumnMapping CountryName = new DataColumnMapping("Country_name", "CountryNameColumn");
        protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping CurrencyId = new DataColumnMapping("CurrencyID", "CurrencyIdColumn");
        protected DataColumnMapping VAT = new DataColumnMapping("VAT", "VATColumn");
        protected DataColumnMapping CountryULM = new DataColumnMapping("ULM", "ULMColumn");

        #endregion

        #region Region Mapping

        protected DataTableMapping Region = new DataTableMapping("tblRegions", "Region");
        protected DataColumnMapping RegionId = new DataColumnMapping("Region_Id", "RegionIdColumn");
        protected DataColumnMapping RegionName = new DataColumnMapping("Region_name", "RegionNameColumn");
        /// <summary>
        /// The region's foreign key maps to the same data set name, CountryIdColumn, as the country
        /// key. So in the Region table that name holds the parent country id.
        /// </summary>
        protected DataColumnMapping RegionCountryId = new DataColumnMapping("Country_Id", "CountryIdColumn");
        protected DataColumnMapping RegionULM = new DataColumnMapping("ULM", "ULMColumn");
        protected DataColumnMapping RegionDLM = new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping RegionStatus = new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping RegionRMId = new DataColumnMapping("RM_Id", "RegionRMIdColumn");

        #endregion

        #region District Mapping

        protected DataTableMapping District = new DataTableMapping("tblDistricts", "District");
        protected DataColumnMapping DistrictId = new DataColumnMapping("District_Id", "DistrictIdColumn");
        protected DataColumnMapping DistrictName = new DataColumnMapping("District_name", "DistrictNameColumn");
        /// <summary>
        /// In the District table, RegionIdColumn holds the parent region id, under the same name
        /// the Region table uses for its own key.
        /// </summary>
        protected DataColumnMapping DistrictRegionId = new DataColumnMapping("Region_Id", "RegionIdColumn");
        protected DataColumnMapping DistrictULM = new DataColumnMapping("ULM", "ULMColumn");
        protected DataColumnMapping DistrictDLM = new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping DistrictStatus = new DataColumnMapping("Status", "StatusColumn");

        #endregion

        #region City Mapping

        protected DataTableMapping City = new DataTableMapping("tblCities", "City");
        protected DataColumnMapping CityId = new DataColumnMapping("City_Id", "CityIdColumn");
        protected DataColumnMapping CityName = new DataColumnMapping("City_name", "CityNameColumn");
        /// <summary>
        /// In the City table, DistrictIdColumn holds the parent district id. It is the column
        /// GetTree and GetTerritoryData use to attach cities.
        /// </summary>
        protected DataColumnMapping CityDistrictId = new DataColumnMapping("District_Id", "DistrictIdColumn");
        protected DataColumnMapping CityULM = new DataColumnMapping("ULM", "ULMColumn");
        protected DataColumnMapping CityDLM = new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping CityStatus = new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping CityCntAreaId = new DataColumnMapping("CntArea_id", "CntAreaIdColumn");
        protected DataColumnMapping CityCityShortName = new DataColumnMapping("City_shortname", "CityShortNameColumn");
        protected DataColumnMapping CitySettlementId = new DataColumnMapping("Settlement_id", "SettlementIdColumn");
        protected DataColumnMapping CityPopulationId = new DataColumnMapping("Population_id", "PopulationIdColumn");

        #endregion

        /// <summary>
        /// Gets the tables mapped as part of the class.
        /// </summary>
        /// <value>The table mapping.</value>
        protected override IDictionary<string, DataTableMapping> TableMapping
        {
            get
            {
                // Built on first access and reused afterwards. Each table is keyed by its data set
                // name, which is the key GetData passes to CopyOfTableMapping. The ids, names and
                // parent keys read later by string must be among the listed column mappings.
                if (_tableMapping == null)
                {
                    _tableMapping = new Dictionary<string, DataTableMapping>();

                    DataTableMapping country = new DataTableMapping(Country.SourceTable, Country.DataSetTable);
                    country.ColumnMappings.AddRange(new DataColumnMapping[] { CountryId, CountryName });

                    DataTableMapping region = new DataTableMapping(Region.SourceTable, Region.DataSetTable);
                    region.ColumnMappings.AddRange(new DataColumnMapping[] { RegionId, RegionName, RegionCountryId, RegionRMId });

                    DataTableMapping district = new DataTableMapping(District.SourceTable, District.DataSetTable);
                    district.ColumnMappings.AddRange(new DataColumnMapping[] { DistrictId, DistrictName, DistrictRegionId });

                    DataTableMapping city = new DataTableMapping(City.SourceTable, City.DataSetTable);
                    city.ColumnMappings.AddRange(new DataColumnMapping[] { CityId, CityName, CityDistrictId });

                    _tableMapping.Add(Country.DataSetTable, country);
                    _tableMapping.Add(Region.DataSetTable, region);
                    _tableMapping.Add(District.DataSetTable, district);
                    _tableMapping.Add(City.DataSetTable, city);
                }

                return _tableMapping;
            }
        }

        #endregion

        /// <summary>
        /// Holds the result of the first successful GetData. It is null until then and set back to
        /// null after a failed load.
        /// </summary>
        private RegionsDataSet _dataSet;

        /// <summary>
        /// Gets the RegionsDataSet with all the data.
        /// </summary>
        /// <returns>A RegionsDataSet</returns>
        public RegionsDataSet GetData()
        {
            // Once loaded, the cached instance is returned without a database call, so later
            // database changes are not seen by this provider instance.
            if (_dataSet != null)
            {
                return _dataSet;
            }

            _dataSet = new RegionsDataSet();

            try
            {
                SqlDataAdapter sda = new SqlDataAdapter();

                // One adapter and one command serve all four loads; only CommandText changes
                // between fills. Each Fill names its source table, and the adapter uses the
                // mapping with that source name. For example, filling "tblRegions" writes into the
                // Region table.
                SqlCommand command = new SqlCommand(ScriptProvider.RegionsCountries, DatabaseConnection);
                command.CommandTimeout = 30;
                command.CommandType = CommandType.StoredProcedure;
                sda.SelectCommand = command;
                sda.TableMappings.Add(CopyOfTableMapping(Country.DataSetTable));
                // If any fill throws, _dataSet is cleared so the next call loads it again.
                sda.Fill(_dataSet, Country.SourceTable);

                // Mappings added for earlier tables stay on the adapter. Each one matches a
                // different source table name, so they do not collide.
                command.CommandText = ScriptProvider.RegionsRegions;

                sda.TableMappings.Add(CopyOfTableMapping(Region.DataSetTable));
                sda.Fill(_dataSet, Region.SourceTable);

                command.CommandText = ScriptProvider.RegionsDistricts;

                sda.TableMappings.Add(CopyOfTableMapping(District.DataSetTable));
                sda.Fill(_dataSet, District.SourceTable);

                command.CommandText = ScriptProvider.RegionsCities;

                sda.TableMappings.Add(CopyOfTableMapping(City.DataSetTable));
                sda.Fill(_dataSet, City.SourceTable);
            }
            catch (SystemException e)
            {
                _dataSet = null;
                // Only the message of the caught exception survives, inside the formatted
                // ReportBuildingError text.
                throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, e.Message));
            }
            finally
            {
                // Closes the shared DatabaseConnection whether the fills succeed or throw.
                DatabaseConnection.Close();
            }

            return _dataSet;
        }

        /// <summary>
        /// Flat territory table built on the first GetTerritoryData call and returned as is
        /// afterwards.
        /// </summary>
        private TerritoryData _territoryData;

        public DataTable GetTerritoryData()
        {
            if (_territoryData != null)
            {
                return _territoryData.TerritoryTable;
            }

            // Makes sure _dataSet is loaded; the loops below read the field, not the return value.
            // If loading throws, the exception propagates and _territoryData stays null, so the
            // next call tries again.
            GetData();

            _territoryData = new TerritoryData();
            int productId;
            // Countries are roots, so parentId stays 0 for every country row. The region loop
            // assigns parentId before each use.
            int parentId = 0;
            string name;


            int productIdConverted = 0;
            int level = 1;

            // Level 1 keeps the database id unshifted in both productId and productIdConverted.
            // For example, country 3 gets productId 3 and parentId 0.
            foreach (DataRow rowCountry in _dataSet.Country.Rows)
            {
                productIdConverted = productId = Convert.ToInt32(rowCountry["CountryIdColumn"]);

                // Countries with an id of 0 or less are left out of the territory table.
                if (productId > 0)
                {
                    name = rowCountry["CountryNameColumn"].ToString();

                    _territoryData.TerritoryTable.AddTerritoryTableRow(productId, parentId, name, level, productIdConverted);
                }
            }

            // AcceptChanges after each level marks the rows just added as unchanged.
            _territoryData.TerritoryTable.AcceptChanges();
            level = 2;

            foreach (DataRow rowRegion in _dataSet.Region.Rows)
            {
                // Regions whose country key is DBNull, or 0 or less, are skipped.
                if (!(rowRegion["CountryIdColumn"] is DBNull) && Convert.ToInt32(rowRegion["CountryIdColumn"]) > 0)
                {
                    name = rowRegion["RegionNameColumn"].ToString();

                    // The parent is the raw country id because level 1 carries no offset. For
                    // example, a region with Country_Id 3 gets parentId 3.
                    parentId = Convert.ToInt32(rowRegion["CountryIdColumn"]);
                    productIdConverted = Convert.ToInt32(rowRegion["RegionIdColumn"]);
                    // Each level shifts ids by an offset so that levels can share one key space:
                    // region 5 becomes 100000005, district 5 becomes 200000005, city 5 becomes
                    // 300000005. Child parentId uses the same offset as the parent, e.g. a district
                    // in region 5 gets parentId 100000005. Ids below 100000000 stay apart across levels.
                    productId = 100000000 + productIdConverted;

                    _territoryData.TerritoryTable.AddTerritoryTableRow(productId, parentId, name, level, productIdConverted);
                }
            }

            _territoryData.TerritoryTable.AcceptChanges();
            level = 3;

            foreach (DataRow rowDistrict in _dataSet.District.Rows)
            {
                if (!(rowDistrict["RegionIdColumn"] is DBNull) && Convert.ToInt32(rowDistrict["RegionIdColumn"]) > 0)
                {
                    name = rowDistrict["DistrictNameColumn"].ToString();

                    // This must stay in step with the region offset of 100000000 above, or districts lose
                    // their parent link.
                    parentId = 100000000 + Convert.ToInt32(rowDistrict["RegionIdColumn"]);
                    // productIdConverted always holds the row's own unshifted id, so each
                    // territory row carries both the shifted key and the original database id.
                    productIdConverted = Convert.ToInt32(rowDistrict["DistrictIdColumn"]);
                    productId = 200000000 + productIdConverted;

                    _territoryData.TerritoryTable.AddTerritoryTableRow(productId, parentId, name, level, productIdConverted);
                }
            }

            _territoryData.TerritoryTable.AcceptChanges();
            level = 4;


            // Level 4 holds the leaves. A city whose district key is DBNull, or 0 or less, is
            // skipped.
            foreach (DataRow rowCity in _dataSet.City.Rows)
            {
                if (!(rowCity["DistrictIdColumn"] is DBNull) && Convert.ToInt32(rowCity["DistrictIdColumn"]) > 0)
                {
                    name = rowCity["CityNameColumn"].ToString();

                    // This must match the district offset of 200000000; cities use the offset of
                    // 300000000 for their own id.
                    parentId = 200000000 + Convert.ToInt32(rowCity["DistrictIdColumn"]);
                    productIdConverted = Convert.ToInt32(rowCity["CityIdColumn"]);
                    productId = 300000000 + productIdConverted;

                    _territoryData.TerritoryTable.AddTerritoryTableRow(productId, parentId, name, level, productIdConverted);
                }
            }

            _territoryData.TerritoryTable.AcceptChanges();

            // Later calls return this same table instance from the cache.
            return _territoryData.TerritoryTable;
        }

        /// <summary>
        /// Gets the tree hierarchy
        /// </summary>
        /// <returns></returns>
        public TreeNode[] GetTree()
        {
            // Children are found by nested scans, not lookups. Each region is tested against each
            // country, each district against each matching region, and each city against each
            // matching district.
            RegionsDataSet dataSet = GetData();

            List<TreeNode> countryTreeNodes = new List<TreeNode>();

            foreach (DataRow countryRow in dataSet.Country.Rows)
            {
                TreeNode countryNode = new TreeNode();

                // A DBNull name is shown as a single space, and the same rule applies at every
                // level. Tag keeps the source DataRow, so a node leads back to its row.
                countryNode.Text = (countryRow["CountryNameColumn"] is DBNull) ? " " : countryRow["CountryNameColumn"].ToString();
                countryNode.Tag = countryRow;

                foreach (DataRow regionRow in dataSet.Region.Rows)
                {
                    // A child matches when its parent key column equals the parent row's id, and
                    // rows with a DBNull parent key are skipped. A region whose country id matches
                    // no country row never appears in the tree.
                    if ((!(regionRow["CountryIdColumn"] is DBNull)) && Convert.ToInt32(countryRow["CountryIdColumn"]) == Convert.ToInt32(regionRow["CountryIdColumn"]))
                    {
                        TreeNode regionNode = new TreeNode();

                        regionNode.Text = (regionRow["RegionNameColumn"] is DBNull) ? " " : regionRow["RegionNameColumn"].ToString();
                        regionNode.Tag = regionRow;

                        foreach (DataRow districtRow in dataSet.District.Rows)
                        {
                            if ((!(districtRow["RegionIdColumn"] is DBNull)) && Convert.ToInt32(regionRow["RegionIdColumn"]) == Convert.ToInt32(districtRow["RegionIdColumn"]))
                            {
                                TreeNode districtNode = new TreeNode();

                                districtNode.Text = (districtRow["DistrictNameColumn"] is DBNull) ? " " : districtRow["DistrictNameColumn"].ToString();
                                districtNode.Tag = districtRow;

                                foreach (DataRow cityRow in dataSet.City.Rows)
                                {
                                    if ((!(cityRow["DistrictIdColumn"] is DBNull)) && Convert.ToInt32(districtRow["DistrictIdColumn"]) == Convert.ToInt32(cityRow["DistrictIdColumn"]))
                                    {
                                        TreeNode cityNode = new TreeNode();

                                        cityNode.Text = (cityRow["CityNameColumn"] is DBNull) ? " " : cityRow["CityNameColumn"].ToString();
                                        cityNode.Tag = cityRow;

                                        districtNode.Nodes.Add(cityNode);
                                    }
                                }

                                regionNode.Nodes.Add(districtNode);
                            }
                        }
                        // Regions are added even when no district matched, and countries below are
                        // added even with no regions, so empty branches stay in the tree. Unlike
                        // GetTerritoryData, no row is dropped for an id of 0 or less.
                        countryNode.Nodes.Add(regionNode);
                    }

                }

                countryTreeNodes.Add(countryNode);
            }

            // Returns null, not an empty array, when the Country table has no rows.
            TreeNode[] retNodes = null;
            if (countryTreeNodes.Count > 0)
            {
                retNodes = new TreeNode[countryTreeNodes.Count];
                countryTreeNodes.CopyTo(retNodes, 0);
            }

            return retNodes;
        }
    }
}
