/*
 * Loads outlet types through a stored procedure into an OutletTypesDataSet and converts the rows
 * into OutletTypeEntity objects. GetData builds a command from ScriptProvider.OutletTypes and
 * fills the OutletType table through the adapter mapping that TableMapping supplies. It closes the
 * shared connection afterwards. GetList runs GetData again on every call, may set a row filter on
 * the default view, and passes that view to GetFilledList, so two calls give two separate database
 * reads.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.DataProvider.Helpers;
using Ixvonex.Reports.RPI.Localization;
using Ixvonex.Reports.RPI.DataProvider.Entities;

namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// The class is reponsible for retrieving data from database.
    /// </summary>
    class OutletTypesDataProvider : DataProviderBase
    {
        #region Query specification

        /// <summary>
        /// Source table tblOutletTypes maps to data set table OutletType; the data set name is the
        /// key both TableMapping and CopyOfTableMapping use.
        /// </summary>
        protected DataTableMapping OutletType = new DataTableMapping("tblOutletTypes", "OutletType");

        protected DataColumnMapping OLTypeId = new DataColumnMapping("OLType_id", "OLTypeIdColumn");
        /// <summary>
        /// The owning outlet group id is kept on each type row and becomes the entity's third
        /// constructor argument.
        /// </summary>
        protected DataColumnMapping OLGroupId = new DataColumnMapping("OLGroup_id", "OLGroupIdColumn");
        protected DataColumnMapping OLTypeName = new DataColumnMapping("OLType_name", "OLTypeNameColumn");
        protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
        protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");

        #endregion

        #region Properties

        /// <summary>
        /// Getting module name.
        /// </summary>
        public override string ModuleName
        {
            get { return "OutletTypes"; }
        }

        #endregion

        #region Get data

        /// <summary>
        /// Gets data from database
        /// </summary>
        /// <returns>Holds outlets types dataset</returns>
        public OutletTypesDataSet GetData()
        {
            OutletTypesDataSet dataSet = new OutletTypesDataSet();

            try
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                SqlCommand selectCommand = new SqlCommand(ScriptProvider.OutletTypes, DatabaseConnection);
                selectCommand.CommandTimeout = 30;
                // The script is run as a stored procedure with no parameters; CommandTimeout
                // counts seconds, so it fails after 30.
                selectCommand.CommandType = CommandType.StoredProcedure;
                dataAdapter.SelectCommand = selectCommand;

                // Fetches the mapping registered under OutletType, so the adapter renames columns
                // such as OLType_name to OLTypeNameColumn.
                dataAdapter.TableMappings.Add(CopyOfTableMapping(OutletType.DataSetTable));

                // Fill opens DatabaseConnection itself if it is closed and names the first result
                // set tblOutletTypes so the table mapping applies.
                dataAdapter.Fill(dataSet, OutletType.SourceTable);

            }
            catch (SystemException ex)
            {
                // Only SystemException types, SqlException among them, are caught; the replacement
                // exception carries the module name and the original message through the
                // ReportBuildingError format.
                throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, ex.Message));
            }
            finally
            {
                // Runs even when Fill throws, so the connection is closed on every path.
                DatabaseConnection.Close();
            }

            return dataSet;
        }

        /// <summary>
        /// Gets list of OutletTypes
        /// </summary>
        /// <returns>OutletTypes list</returns>
        public List<OutletTypeEntity> GetList()
        {
            return GetFilledList(GetData().OutletType.DefaultView);
        }

        /// <summary>
        /// Gets list of OutletTypes
        /// </summary>
        /// <param name="filterExpression">Filter expression</param>
        /// <returns>OutletTypes list</returns>
        public List<OutletTypeEntity> GetList(string filterExpression)
        {
            OutletTypesDataSet dataSet = GetData();
            // A null or empty expression is treated as no filter; otherwise only matching rows
            // reach GetFilledList, for example "OLGroupIdColumn = 4" keeps the types of group 4.
            dataSet.OutletType.DefaultView.RowFilter = filterExpression;
            return GetFilledList(dataSet.OutletType.DefaultView);
        }

        #endregion

        #region Table Mapping Definition

        /// <summary>
        /// Table mappings area definitions.
        /// </summary>
        protected override IDictionary<String, DataTableMapping> TableMapping
        {
            get
            {
                // The dictionary is built on the first read and the same instance is returned
                // afterwards.
                if (_tableMapping == null)
                {
                    _tableMapping = new Dictionary<String, DataTableMapping>();

                    DataTableMapping outletTypeMapping = new DataTableMapping(OutletType.SourceTable, OutletType.DataSetTable);

                    // Column mappings are matched by name, so their order in this array has no
                    // effect.
                    outletTypeMapping.ColumnMappings.AddRange(new DataColumnMapping[]{
						OLTypeId,
						OLTypeName,
						OLGroupId,
						Status });

                    _tableMapping.Add(OutletType.DataSetTable, outletTypeMapping);
                }

                return _tableMapping;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Filling list
        /// </summary>
        /// <param name="outletType"> Data container</param>
        /// <returns>Filled list</returns>
        private List<OutletTypeEntity> GetFilledList(DataView outletType)
        {
            // Null until the first row is read, so an empty or fully filtered view returns null,
            // not an empty list.
            List<OutletTypeEntity> outletTypeList = null;

            try
            {
                foreach (DataRowView outTypeData in outletType)
                {
                    if (outletTypeList == null)
                    {
                        outletTypeList = new List<OutletTypeEntity>();
                    }

                    // The id is converted via ToString and long.Parse, so 9 becomes "9" and then
                    // 9L; the date argument is always DateTime.MinValue rather than a row value.
                    outletTypeList.Add(new OutletTypeEntity(
                        long.Parse(outTypeData[OLTypeId.DataSetColumn].ToString()),
                        outTypeData[OLTypeName.DataSetColumn].ToString(),
                        DataConvertorHelper.GetDBNullInt32Checked(outTypeData[OLGroupId.DataSetColumn]), DateTime.MinValue,
                        DataConvertorHelper.GetDBNullInt32Checked(outTypeData[Status.DataSetColumn])));
                }
            }
            catch (Exception ex)
            {
                // Wraps any error from the loop, such as a FormatException for a DBNull id, with
                // the provider type and module name, and keeps the original as inner exception.
                throw new Exception(string.Format(Resource.EntityProcessingException,
                this.GetType(), ModuleName), ex);
            }
            return outletTypeList;
        }

        #endregion
    }
}
