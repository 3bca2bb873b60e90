/*
 * Reads and writes aim rows through SQL Server stored procedures, using ADO.NET data adapters that
 * rename result columns into dataset column names. The Aim column mapping fields feed the
 * TableMapping property, which builds one cached mapping keyed by the Aim source table. Each query
 * method registers a copy of that mapping on a fresh SqlDataAdapter and fills a new AimsDataSet
 * table named by Aim.DataSetTable. Two query methods take no input, and two turn the fields of a
 * CascadedAimEntity into procedure parameters. UpdateData sends the added, changed and deleted
 * rows of an Aim table through insert, update and delete procedures. Each of the five public
 * methods closes DatabaseConnection in its finally block and rewraps any SystemException in a
 * localized message naming ModuleName.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.Common;
using System.Data.Common;
using Ixvonex.Reports.RPI.Common;

namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// Each instance owns its own mapping field objects, so the lazily built table mapping and the
    /// column mappings inside it belong to that instance, and all of its methods use the same
    /// DatabaseConnection.
    /// </summary>
    public class CascadedAimsDataProvider : DataProviderBase
    {
        /// <summary>
        /// Each DataTableMapping pairs a database source table name with a dataset table name, and
        /// each DataColumnMapping pairs a source column name with the dataset column name it is
        /// renamed to during Fill.
        /// </summary>
        protected DataTableMapping Country =
                    new DataTableMapping("tblCountry", "Country");
        protected DataColumnMapping CountryId =
            new DataColumnMapping("Country_Id", "CountryIdColumn");
        protected DataColumnMapping CountryName =
            new DataColumnMapping("Country_name", "CountryNameColumn");
        protected DataColumnMapping DLM =
            new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping Status =
            new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping CurrencyId =
            new DataColumnMapping("CurrencyID", "CurrencyIdColumn");
        protected DataColumnMapping VAT =
            new DataColumnMapping("VAT", "VATColumn");

        protected DataTableMapping Region =
                    new DataTableMapping("tblRegions", "Region");
        protected DataColumnMapping RegionId =
            new DataColumnMapping("Region_Id", "RegionIdColumn");
        protected DataColumnMapping RegionName =
            new DataColumnMapping("Region_name", "RegionNameColumn");
        /// <summary>
        /// The foreign key column gets the same dataset name as the key it refers to, so Country_Id
        /// becomes CountryIdColumn in both the country and the region mapping; district and city
        /// follow the same pattern one level down.
        /// </summary>
        protected DataColumnMapping RegionCountryId =
            new DataColumnMapping("Country_Id", "CountryIdColumn");
        protected DataColumnMapping RegionDLM =
            new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping RegionStatus =
            new DataColumnMapping("Status", "StatusColumn");

        protected DataTableMapping District =
                    new DataTableMapping("tblDistricts", "District");
        protected DataColumnMapping DistrictId =
            new DataColumnMapping("District_Id", "DistrictIdColumn");
        protected DataColumnMapping DistrictName =
            new DataColumnMapping("District_name", "DistrictNameColumn");
        protected DataColumnMapping DistrictRegionId =
            new DataColumnMapping("Region_Id", "RegionIdColumn");
        protected DataColumnMapping DistrictDLM =
            new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping DistrictStatus =
            new DataColumnMapping("Status", "StatusColumn");

        protected DataTableMapping City =
                    new DataTableMapping("tblCities", "City");
        protected DataColumnMapping CityId =
            new DataColumnMapping("City_Id", "CityIdColumn");
        protected DataColumnMapping CityName =
            new DataColumnMapping("City_name", "CityNameColumn");
        protected DataColumnMapping CityDistrictId =
            new DataColumnMapping("District_Id", "DistrictIdColumn");
        protected DataColumnMapping CityDLM =
            new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping CityStatus =
            new DataColumnMapping("Status", "StatusColumn");

        /// <summary>
        /// Source and dataset names are both "Aim", so the name passed to Fill both selects this
        /// mapping by its source name and becomes the name of the filled dataset table.
        /// </summary>
        protected DataTableMapping Aim =
                    new DataTableMapping("Aim", "Aim");

        protected DataColumnMapping AimId =
            new DataColumnMapping("RPI_Aim_ID", "AimIdColumn");
        protected DataColumnMapping DateAdded =
            new DataColumnMapping("DateAdded", "DateAddedColumn");
        protected DataColumnMapping DateStartPeriod =
            new DataColumnMapping("DateStartPeriod", "DateStartPeriodColumn");
        protected DataColumnMapping DateApproveStartPeriod =
            new DataColumnMapping("DateApproveStartPeriod", "DateApproveStartPeriodColumn");
        protected DataColumnMapping IsStartDateApproved =
            new DataColumnMapping("isStartDateApproved", "IsStartDateApprovedColumn");
        protected DataColumnMapping DateEndPeriod =
            new DataColumnMapping("DateEndPeriod", "DateEndPeriodColumn");
        protected DataColumnMapping DateApproveEndPeriod =
            new DataColumnMapping("DateApproveEndPeriod", "DateApproveEndPeriodColumn");
        protected DataColumnMapping IsEndDateApproved =
            new DataColumnMapping("isEndDateApproved", "IsEndDateApprovedColumn");        
        protected DataColumnMapping CreatedUserId =
            new DataColumnMapping("CreatedUser_ID", "CreatedUserIdColumn");
        protected DataColumnMapping ApprovedUserId =
            new DataColumnMapping("ApprovedUser_ID", "ApprovedUserIdColumn");
        protected DataColumnMapping AimRegionId =
            new DataColumnMapping("Region_ID", "RegionIdColumn");
        protected DataColumnMapping AimDistrictId =
            new DataColumnMapping("District_ID", "DistrictIdColumn");
        protected DataColumnMapping AimCityId =
            new DataColumnMapping("City_ID", "CityIdColumn");
        protected DataColumnMapping KPITypeName =
             new DataColumnMapping("KPIName", "KPITypeNameColumn");
        protected DataColumnMapping DSMId =
            new DataColumnMapping("DSM_ID", "DSMIdColumn");
        protected DataColumnMapping SupervisorId =
            new DataColumnMapping("Supervisor_ID", "SupervisorIdColumn");
        protected DataColumnMapping SettlementId =
            new DataColumnMapping("Settlement_ID", "SettlementIdColumn");
        protected DataColumnMapping SettlementName =
            new DataColumnMapping("Settlement", "SettlementNameColumn");            
        protected DataColumnMapping ProximityId =
            new DataColumnMapping("Proximity_ID", "ProximityIdColumn");
        protected DataColumnMapping ProductCnId =
            new DataColumnMapping("ProductCn_ID", "ProductCnIdColumn");
        protected DataColumnMapping IsFocused =
            new DataColumnMapping("isFocused", "IsFocusedColumn");
        protected DataColumnMapping OLTypeId =
            new DataColumnMapping("OLType_ID", "OLTypeIdColumn");
        protected DataColumnMapping OLSubTypeId =
            new DataColumnMapping("OLSubType_ID", "OLSubTypeIdColumn");
        protected DataColumnMapping OLGroupId =
            new DataColumnMapping("OLGroup_ID", "OLGroupIdColumn");
        protected DataColumnMapping KPITypeId =
            new DataColumnMapping("RPI_KPI_ID", "KPITypeIdColumn");
        protected DataColumnMapping KPIValue =
            new DataColumnMapping("KPIValue", "KPIValueColumn");
        protected DataColumnMapping DeviationPercent =
            new DataColumnMapping("DeviationPercent", "DeviationPercentColumn");
        protected DataColumnMapping HLCode =
            new DataColumnMapping("HLCode", "HLCodeColumn");        
        protected DataColumnMapping ProductCombineName =
            new DataColumnMapping("ProductCnName", "ProductCombineNameColumn");
        protected DataColumnMapping ProductCombineShortName =
            new DataColumnMapping("ProductCnShortName", "ProductCombineShortNameColumn");
        /// <summary>
        /// Status and DLM get their own instances here instead of reusing the country ones, because
        /// a DataColumnMapping object can be held by only one mapping collection at a time.
        /// </summary>
        protected DataColumnMapping AimStatus =
            new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping AimDLM =
            new DataColumnMapping("DLM", "DLMColumn");
        protected DataColumnMapping ULM =
            new DataColumnMapping("ULM", "ULMColumn");
        protected DataColumnMapping OLGroupName =
            new DataColumnMapping("OLGroup_name", "OLGroupNameColumn");
        protected DataColumnMapping OLTypeName =
            new DataColumnMapping("OLtype_name", "OLTypeNameColumn");
        protected DataColumnMapping OLSubTypeName =
            new DataColumnMapping("OLSubTypeName", "OLSubTypeNameColumn");
        protected DataColumnMapping DSMName =
            new DataColumnMapping("DSM_Name", "DSMNameColumn");
        protected DataColumnMapping SupervisorName =
            new DataColumnMapping("Supervisor_name", "SupervisorNameColumn");
        protected DataColumnMapping ProximityName =
                   new DataColumnMapping("Proximity_Name", "ProximityNameColumn");
        protected DataColumnMapping Deviation =
            new DataColumnMapping("Deviation", "DeviationColumn");
        protected DataColumnMapping IsBaseSKU =
            new DataColumnMapping("isBaseSKU", "IsBaseSKUColumn");
        protected DataColumnMapping ComposedRegionName =
            new DataColumnMapping("ComposedRegionName", "ComposedRegionNameColumn");
        protected DataColumnMapping ComposedDistrictName =
            new DataColumnMapping("ComposedDistrictName", "ComposedDistrictNameColumn");
        protected DataColumnMapping ComposedCityName =
            new DataColumnMapping("ComposedCityName", "ComposedCityNameColumn");            
            
        /// <summary>
        /// The mapping is built lazily, once per provider instance, and cached in _tableMapping.
        /// Each call then hands a copy of that DataTableMapping object to a new adapter, so the object
        /// must not be changed after it is built.
        /// </summary>
        protected override IDictionary<string, DataTableMapping> TableMapping
        {
            // The null check matters beyond speed: a second build on the same instance would try
            // to add the same DataColumnMapping field objects to a new collection, and that add
            // throws because each object already has a parent collection.
            get
            {
                if (_tableMapping == null)
                {
                    _tableMapping = new Dictionary<string, DataTableMapping>();
 
                    // A new DataTableMapping is built from Aim's names instead of filling Aim's
                    // own ColumnMappings, so the Aim field stays without columns and only the
                    // stored object carries the renames.
                    DataTableMapping aimTableMapping = new DataTableMapping(Aim.SourceTable,
                        Aim.DataSetTable);                    
                    // Result columns missing from this list keep their database names in the
                    // filled table, because the adapter's default MissingMappingAction passes
                    // unmapped columns through.
                    aimTableMapping.ColumnMappings.AddRange(new DataColumnMapping[] {
                                AimId,
                                DateAdded,
                                DateStartPeriod,
                                DateApproveStartPeriod,
                                IsStartDateApproved,
                                DateEndPeriod,
                                DateApproveEndPeriod,
                                IsEndDateApproved,
                                CreatedUserId,
                                ApprovedUserId,
                                AimRegionId,
                                AimDistrictId,
                                AimCityId,
                                KPITypeName,
                                DSMId,
                                SupervisorId,
                                SettlementId,
                                SettlementName,
                                ProximityId,
                                ProductCnId,
                                IsFocused,
                                OLTypeId,
                                OLSubTypeId,
                                OLGroupId,
                                KPITypeId,
                                KPIValue,
                                DeviationPercent,
                                ProductCombineName,
                                ProductCombineShortName,
                                AimStatus,
                                AimDLM,
                                ULM,
                                OLGroupName,
                                OLTypeName,
                                OLSubTypeName,
                                DSMName,
                                SupervisorName,
                                ProximityName,
                                Deviation,
                                IsBaseSKU,
                                ComposedRegionName,
                                ComposedDistrictName,
                                ComposedCityName});
                    // The key is Aim.SourceTable, the same key each query method passes to
                    // CopyOfTableMapping.
                    _tableMapping.Add(Aim.SourceTable, aimTableMapping);
                }
                return _tableMapping;
            }
        }

        /// <summary>
        /// Supplies the module argument to the ReportBuildingError format string in every catch
        /// block below.
        /// </summary>
        public override string ModuleName
        {
            get { return "CascadedAims"; }
        }

        /// <summary>
        /// Runs the CascadedAims procedure with no parameters and returns its rows in a new
        /// AimsDataSet. An empty result gives an empty Aim table rather than an error.
        /// </summary>
        public AimsDataSet GetData()
        {
            AimsDataSet retVal = new AimsDataSet();

            try
            {
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand(ScriptProvider.CascadedAims, DatabaseConnection);
                // The value is in seconds. When it runs out, the command fails with a
                // SqlException, which the catch block rewraps.
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                sqlAdapter.SelectCommand = cmd;

                // A DataTableMapping can sit in only one adapter's TableMappings collection, so
                // the cached object itself cannot be added to every new adapter. Without any
                // mapping the filled columns would keep database names such as RPI_Aim_ID.
                sqlAdapter.TableMappings.Add(CopyOfTableMapping(Aim.SourceTable));
                // Fill opens DatabaseConnection itself if it is closed and closes it again
                // afterwards. If the connection was already open it is left open, which the
                // finally block then handles.
                sqlAdapter.Fill(retVal, Aim.DataSetTable);
            }
            catch (SystemException x)
            {
                // SqlException, timeouts, NullReferenceException and IndexOutOfRangeException all
                // derive from SystemException and end up here. The new exception carries only the
                // original message text, placed into the localized format together with
                // ModuleName.
                throw new SystemException(string.Format(Localization.Resource.ReportBuildingError, ModuleName, x.Message));
            }
            finally
            {
                // Closing an already closed SqlConnection has no effect, so this is harmless after
                // Fill has closed the connection itself.
                DatabaseConnection.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Sends the filter fields of one aim to the CascadedAimsCrossing procedure as 17
        /// parameters and returns the matching rows in the same Aim table shape as GetData. A null
        /// aim fails at the first value assignment with a NullReferenceException, which is
        /// rewrapped like a database error.
        /// </summary>
        public AimsDataSet GetCrossedAims(CascadedAimEntity aim)
        {
            AimsDataSet retVal = new AimsDataSet();

            try
            {
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand(ScriptProvider.CascadedAimsCrossing, DatabaseConnection);
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                // Parameters are declared first and given values afterwards by name. The names
                // must match the procedure's parameters, and any name read by the indexer below
                // that was not added here throws IndexOutOfRangeException.
                cmd.Parameters.Add("@Region_ID", SqlDbType.Int);
                cmd.Parameters.Add("@District_ID", SqlDbType.Int);
                cmd.Parameters.Add("@City_ID", SqlDbType.Int);
                cmd.Parameters.Add("@ProductCn_ID", SqlDbType.Int);
                cmd.Parameters.Add("@RPI_KPI_ID", SqlDbType.Int);
                cmd.Parameters.Add("@DateStartPeriod", SqlDbType.DateTime);
                cmd.Parameters.Add("@DateEndPeriod", SqlDbType.DateTime);
                cmd.Parameters.Add("@isStartDateApproved", SqlDbType.Bit);
                cmd.Parameters.Add("@isEndDateApproved", SqlDbType.Bit);
                cmd.Parameters.Add("@DSM_ID", SqlDbType.Int);
                cmd.Parameters.Add("@Supervisor_ID", SqlDbType.Int);
                cmd.Parameters.Add("@Settlement_ID", SqlDbType.Int);
                cmd.Parameters.Add("@Proximity_ID", SqlDbType.Int);
                cmd.Parameters.Add("@isFocused", SqlDbType.Bit);
                cmd.Parameters.Add("@OLType_ID", SqlDbType.Int);
                cmd.Parameters.Add("@OLSubType_ID", SqlDbType.Int);
                cmd.Parameters.Add("@OLGroup_ID", SqlDbType.Int);
                // The id fields pass through unchanged, unlike the dates and flags further down,
                // which are converted first.
                cmd.Parameters["@Region_ID"].Value = aim.RegionId;
                cmd.Parameters["@District_ID"].Value = aim.DistrictId;
                cmd.Parameters["@City_ID"].Value = aim.CityId;
                cmd.Parameters["@ProductCn_ID"].Value = aim.ProductCnId;
                cmd.Parameters["@RPI_KPI_ID"].Value = aim.KPITypeId;                
                // SQL Server's datetime type cannot hold DateTime.MinValue, the value of an unset
                // DateTime. An unset start or end date is therefore replaced by the fixed date
                // written here, which the type can hold, and any other date is sent as it is.
                cmd.Parameters["@DateStartPeriod"].Value = (aim.DateStartPeriod == DateTime.MinValue ? new DateTime(1899, 1, 1) : aim.DateStartPeriod);
                cmd.Parameters["@DateEndPeriod"].Value = (aim.DateEndPeriod == DateTime.MinValue ? new DateTime(1899, 1, 1) : aim.DateEndPeriod);
                // The boolean flags become 1 or 0 for the Bit parameters; for example
                // IsStartDateApproved true sends 1 and false sends 0.
                cmd.Parameters["@isStartDateApproved"].Value = (aim.IsStartDateApproved ? 1 : 0);
                cmd.Parameters["@isEndDateApproved"].Value = (aim.IsEndDateApproved ? 1 : 0);
                cmd.Parameters["@DSM_ID"].Value = aim.DSMId;
                cmd.Parameters["@Supervisor_ID"].Value = aim.SupervisorId;
                cmd.Parameters["@Settlement_ID"].Value = aim.SettlementId;
                cmd.Parameters["@Proximity_ID"].Value = aim.ProximityId;
                cmd.Parameters["@isFocused"].Value = (aim.IsFocused ? 1 : 0);
                cmd.Parameters["@OLType_ID"].Value = aim.OlTypeId;
                cmd.Parameters["@OLSubType_ID"].Value = aim.OlSubTypeId;
                cmd.Parameters["@OLGroup_ID"].Value = aim.OlGroupId;
                sqlAdapter.SelectCommand = cmd;
                sqlAdapter.TableMappings.Add(CopyOfTableMapping(Aim.SourceTable));
                sqlAdapter.Fill(retVal, Aim.DataSetTable);
            }
            catch (SystemException x)
            {
                throw new SystemException(string.Format(Localization.Resource.ReportBuildingError, ModuleName, x.Message));
            }
            finally
            {
                DatabaseConnection.Close();
            }
            return retVal;
        }

        public AimsDataSet GetIdenticalAims(CascadedAimEntity aim)
        {
            AimsDataSet retVal = new AimsDataSet();
            try
            {
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand(ScriptProvider.CascadedAimsIdentical, DatabaseConnection);
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.Add("@Region_ID", SqlDbType.Int);
                cmd.Parameters.Add("@District_ID", SqlDbType.Int);
                cmd.Parameters.Add("@City_ID", SqlDbType.Int);
                cmd.Parameters.Add("@ProductCn_ID", SqlDbType.Int);
                cmd.Parameters.Add("@RPI_KPI_ID", SqlDbType.Int);
                cmd.Parameters.Add("@DateStartPeriod", SqlDbType.DateTime);
                cmd.Parameters.Add("@DateEndPeriod", SqlDbType.DateTime);
                cmd.Parameters.Add("@isStartDateApproved", SqlDbType.Bit);
                cmd.Parameters.Add("@isEndDateApproved", SqlDbType.Bit);
                cmd.Parameters.Add("@DSM_ID", SqlDbType.Int);
                cmd.Parameters.Add("@Supervisor_ID", SqlDbType.Int);
                cmd.Parameters.Add("@Settlement_ID", SqlDbType.Int);
                cmd.Parameters.Add("@Proximity_ID", SqlDbType.Int);
                cmd.Parameters.Add("@isFocused", SqlDbType.Bit);
                cmd.Parameters.Add("@OLType_ID", SqlDbType.Int);
                cmd.Parameters.Add("@OLSubType_ID", SqlDbType.Int);
                cmd.Parameters.Add("@OLGroup_ID", SqlDbType.Int);
                // Declared without a size, so the length is taken from the value assigned below.
                // UpdateData instead fixes the same parameter at 50 characters.
                cmd.Parameters.Add("@KPIValue", SqlDbType.NVarChar);
                cmd.Parameters["@Region_ID"].Value = aim.RegionId;
                cmd.Parameters["@District_ID"].Value = aim.DistrictId;
                cmd.Parameters["@City_ID"].Value = aim.CityId;
                cmd.Parameters["@ProductCn_ID"].Value = aim.ProductCnId;
                cmd.Parameters["@RPI_KPI_ID"].Value = aim.KPITypeId;                
                // The same MinValue substitution as in GetCrossedAims keeps unset dates inside the
                // datetime range.
                cmd.Parameters["@DateStartPeriod"].Value = (aim.DateStartPeriod == DateTime.MinValue ? new DateTime(1899,1,1) : aim.DateStartPeriod);
                cmd.Parameters["@DateEndPeriod"].Value = (aim.DateEndPeriod == DateTime.MinValue ? new DateTime(1899, 1, 1) : aim.DateEndPeriod);
                cmd.Parameters["@isStartDateApproved"].Value = (aim.IsStartDateApproved ? 1 : 0);
                cmd.Parameters["@isEndDateApproved"].Value = (aim.IsEndDateApproved ? 1 : 0);
                cmd.Parameters["@DSM_ID"].Value = aim.DSMId;
                cmd.Parameters["@Supervisor_ID"].Value = aim.SupervisorId;
                cmd.Parameters["@Settlement_ID"].Value = aim.SettlementId;
                cmd.Parameters["@Proximity_ID"].Value = aim.ProximityId;
                cmd.Parameters["@isFocused"].Value = (aim.IsFocused ? 1 : 0);
                cmd.Parameters["@OLType_ID"].Value = aim.OlTypeId;
                cmd.Parameters["@OLSubType_ID"].Value = aim.OlSubTypeId;
                cmd.Parameters["@OLGroup_ID"].Value = aim.OlGroupId;
                cmd.Parameters["@KPIValue"].Value = aim.KPIValue;
                sqlAdapter.SelectCommand = cmd;
                sqlAdapter.TableMappings.Add(CopyOfTableMapping(Aim.SourceTable));
                sqlAdapter.Fill(retVal, Aim.DataSetTable);
            }
            catch (SystemException x)
            {
                throw new SystemException(string.Format(Localization.Resource.ReportBuildingError, ModuleName, x.Message));
            }
            finally
            {
                DatabaseConnection.Close();
            }
            return retVal;
        }

        /// <summary>
        /// Runs CascadedAimsFilteredByFocusedSKU with no parameters and otherwise follows GetData
        /// step for step, so any filtering is done by the procedure itself.
        /// </summary>
        public AimsDataSet GetAimsFilteredByFocusedSKU()
        {
            AimsDataSet retVal = new AimsDataSet();
            try
            {
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();
                SqlCommand cmd = new SqlCommand(ScriptProvider.CascadedAimsFilteredByFocusedSKU, DatabaseConnection);
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                sqlAdapter.SelectCommand = cmd;
                sqlAdapter.TableMappings.Add(CopyOfTableMapping(Aim.SourceTable));
                sqlAdapter.Fill(retVal, Aim.DataSetTable);
            }
            catch (SystemException x)
            {
                throw new SystemException(string.Format(Localization.Resource.ReportBuildingError, ModuleName, x.Message));
            }
            finally
            {
                DatabaseConnection.Close();
            }
            return retVal;
        }

        /// <summary>
        /// SqlDataAdapter.Update runs the insert command for each Added row, the update command for
        /// each Modified row and the delete command for each Deleted row, then accepts the changes
        /// of the rows that succeed. Unchanged rows send nothing, so a table with no pending
        /// changes makes no database call.
        /// </summary>
        public void UpdateData(AimsDataSet.AimDataTable table)
        {
            try
            {
                SqlDataAdapter sqlAdapter = new SqlDataAdapter();

                SqlCommand cmd = new SqlCommand(ScriptProvider.CascadedAimsInsert, DatabaseConnection);
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                // The fourth argument names the DataTable column each row's value is read from.
                // This adapter has no table mappings, so these names are matched directly against
                // the table's columns and must be the dataset names from the Aim mappings, such as
                // DateAddedColumn, not database names. The insert sends no RPI_Aim_ID.
                cmd.Parameters.Add("@DateAdded", SqlDbType.DateTime, 0, "DateAddedColumn");
                cmd.Parameters.Add("@DateStartPeriod", SqlDbType.DateTime, 0, "DateStartPeriodColumn");
                cmd.Parameters.Add("@DateApproveStartPeriod", SqlDbType.DateTime, 0, "DateApproveStartPeriodColumn");
                cmd.Parameters.Add("@IsStartDateApproved", SqlDbType.Bit, 0, "IsStartDateApprovedColumn");
                cmd.Parameters.Add("@DateEndPeriod", SqlDbType.DateTime, 0, "DateEndPeriodColumn");
                cmd.Parameters.Add("@DateApproveEndPeriod", SqlDbType.DateTime, 0, "DateApproveEndPeriodColumn");
                cmd.Parameters.Add("@IsEndDateApproved", SqlDbType.Bit, 0, "IsEndDateApprovedColumn");                
                cmd.Parameters.Add("@CreatedUser_Id", SqlDbType.Int, 0, "CreatedUserIdColumn");
                cmd.Parameters.Add("@ApprovedUser_Id", SqlDbType.Int, 0, "ApprovedUserIdColumn");
                cmd.Parameters.Add("@Region_Id", SqlDbType.Int, 0, "RegionIdColumn");
                cmd.Parameters.Add("@District_Id", SqlDbType.Int, 0, "DistrictIdColumn");
                cmd.Parameters.Add("@City_Id", SqlDbType.Int, 0, "CityIdColumn");
                cmd.Parameters.Add("@DSM_Id", SqlDbType.Int, 0, "DSMIdColumn");
                cmd.Parameters.Add("@Supervisor_Id", SqlDbType.Int, 0, "SupervisorIdColumn");
                cmd.Parameters.Add("@Settlement_Id", SqlDbType.Int, 0, "SettlementIdColumn");
                cmd.Parameters.Add("@Proximity_Id", SqlDbType.Int, 0, "ProximityIdColumn");
                cmd.Parameters.Add("@ProductCn_Id", SqlDbType.Int, 0, "ProductCnIdColumn");
                cmd.Parameters.Add("@IsFocused", SqlDbType.Bit, 0, "IsFocusedColumn");
                cmd.Parameters.Add("@OLType_Id", SqlDbType.Int, 0, "OLTypeIdColumn");
                cmd.Parameters.Add("@OLSubType_Id", SqlDbType.Int, 0, "OLSubTypeIdColumn");
                cmd.Parameters.Add("@OLGroup_Id", SqlDbType.Int, 0, "OLGroupIdColumn");
                cmd.Parameters.Add("@KPIType_Id", SqlDbType.Int, 0, "KPITypeIdColumn");
                // Size 50 limits the string that is sent, so a longer KPIValue reaches the
                // procedure cut to 50 characters instead of being rejected.
                cmd.Parameters.Add("@KPIValue", SqlDbType.NVarChar, 50, "KPIValueColumn");
                cmd.Parameters.Add("@DeviationPercent", SqlDbType.Decimal, 18, "DeviationPercentColumn");

                // Each command is handed to the adapter before cmd is reused for the next one, so
                // the adapter keeps all three even though the variable ends up holding only the
                // delete command.
                sqlAdapter.InsertCommand = cmd;
                cmd = new SqlCommand(ScriptProvider.CascadedAimsUpdate, DatabaseConnection);
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                // Unlike the insert, the update also passes the row's AimIdColumn as @RPI_Aim_ID,
                // together with the same columns the insert sends.
                cmd.Parameters.Add("@RPI_Aim_ID", SqlDbType.Int, 0, "AimIdColumn");
                cmd.Parameters.Add("@DateAdded", SqlDbType.DateTime, 0, "DateAddedColumn");
                cmd.Parameters.Add("@DateStartPeriod", SqlDbType.DateTime, 0, "DateStartPeriodColumn");
                cmd.Parameters.Add("@DateApproveStartPeriod", SqlDbType.DateTime, 0, "DateApproveStartPeriodColumn");
                cmd.Parameters.Add("@IsStartDateApproved", SqlDbType.Bit, 0, "IsStartDateApprovedColumn");
                cmd.Parameters.Add("@DateEndPeriod", SqlDbType.DateTime, 0, "DateEndPeriodColumn");
                cmd.Parameters.Add("@DateApproveEndPeriod", SqlDbType.DateTime, 0, "DateApproveEndPeriodColumn");
                cmd.Parameters.Add("@IsEndDateApproved", SqlDbType.Bit, 0, "IsEndDateApprovedColumn");
                cmd.Parameters.Add("@CreatedUser_Id", SqlDbType.Int, 0, "CreatedUserIdColumn");
                cmd.Parameters.Add("@ApprovedUser_Id", SqlDbType.Int, 0, "ApprovedUserIdColumn");
                cmd.Parameters.Add("@Region_Id", SqlDbType.Int, 0, "RegionIdColumn");
                cmd.Parameters.Add("@District_Id", SqlDbType.Int, 0, "DistrictIdColumn");
                cmd.Parameters.Add("@City_Id", SqlDbType.Int, 0, "CityIdColumn");
                cmd.Parameters.Add("@DSM_Id", SqlDbType.Int, 0, "DSMIdColumn");
                cmd.Parameters.Add("@Supervisor_Id", SqlDbType.Int, 0, "SupervisorIdColumn");
                cmd.Parameters.Add("@Settlement_Id", SqlDbType.Int, 0, "SettlementIdColumn");
                cmd.Parameters.Add("@Proximity_Id", SqlDbType.Int, 0, "ProximityIdColumn");
                cmd.Parameters.Add("@ProductCn_Id", SqlDbType.Int, 0, "ProductCnIdColumn");
                cmd.Parameters.Add("@IsFocused", SqlDbType.Bit, 0, "IsFocusedColumn");
                cmd.Parameters.Add("@OLType_Id", SqlDbType.Int, 0, "OLTypeIdColumn");
                cmd.Parameters.Add("@OLSubType_Id", SqlDbType.Int, 0, "OLSubTypeIdColumn");
                cmd.Parameters.Add("@OLGroup_Id", SqlDbType.Int, 0, "OLGroupIdColumn");
                cmd.Parameters.Add("@KPIType_Id", SqlDbType.Int, 0, "KPITypeIdColumn");
                cmd.Parameters.Add("@KPIValue", SqlDbType.NVarChar, 50, "KPIValueColumn");
                cmd.Parameters.Add("@DeviationPercent", SqlDbType.Decimal, 18, "DeviationPercentColumn");
                sqlAdapter.UpdateCommand = cmd;

                cmd = new SqlCommand(ScriptProvider.CascadedAimsDelete, DatabaseConnection);
                cmd.CommandTimeout = 30;
                cmd.CommandType = CommandType.StoredProcedure;
                // A delete needs only the id. For Deleted rows the adapter reads parameter values
                // from the row's original version, because a deleted row has no current values.
                cmd.Parameters.Add("@RPI_Aim_ID", SqlDbType.Int, 0, "AimIdColumn");
                sqlAdapter.DeleteCommand = cmd;

                // If a command reports zero rows affected, the adapter raises
                // DBConcurrencyException, itself a SystemException. With the default
                // ContinueUpdateOnError of false, the remaining rows are not sent, while rows
                // already written stay written.
                sqlAdapter.Update(table);
            }
            catch (SystemException x)
            {
                // As in the query methods, only the message text of the failure is carried into
                // the new exception.
                throw new SystemException(string.Format(Localization.Resource.ReportBuildingError, ModuleName, x.Message));
            }
            finally
            {
                // Update opens and closes a closed connection by itself, just like Fill, so this
                // Close matters when the connection was already open on entry.
                DatabaseConnection.Close();
            }
        }
    }
}
