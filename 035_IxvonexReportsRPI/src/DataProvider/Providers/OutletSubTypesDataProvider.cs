/*
 * Loads outlet subtypes through a stored procedure into an OutletSubTypesDataSet and converts the
 * rows into OutletSubTypeEntity objects. GetData fills the OutletSubType table through the mapping
 * from TableMapping, which renames source columns to data set columns, and then closes the
 * connection. The GetList overloads apply a filter to the default view and hand it to
 * GetFilledList. Each entity carries its subtype id, its name, the parent type id from
 * OLTypeIdColumn and a status.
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
	class OutletSubTypesDataProvider : DataProviderBase
	{
		#region Query specification

		/// <summary>
		/// Source table tblOutletSubTypes maps to data set table OutletSubType; the source name
		/// drives Fill and the data set name keys the mapping dictionary.
		/// </summary>
		protected DataTableMapping OutletSubType = new DataTableMapping("tblOutletSubTypes", "OutletSubType");

		protected DataColumnMapping OLSubTypeId = new DataColumnMapping("OLSubType_id", "OLSubTypeIdColumn");
		/// <summary>
		/// The parent outlet type id is carried on each subtype row and reaches the entity as its
		/// third constructor argument.
		/// </summary>
		protected DataColumnMapping OLTypeId = new DataColumnMapping("OLType_id", "OLTypeIdColumn");
		protected DataColumnMapping OLSubTypeName = new DataColumnMapping("OLSubTypeName", "OLSubTypeNameColumn");
		protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
		protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");
		#endregion

		#region Properties

		/// <summary>
		/// Getting module name.
		/// </summary>
		public override string ModuleName
		{
			get { return "OutletSubTypes"; }
		}

		#endregion

		#region Get data

		/// <summary>
		/// Gets data from database
		/// </summary>
		/// <returns>Outlet subtypes dataset</returns>
		public OutletSubTypesDataSet GetData()
		{
			OutletSubTypesDataSet dataSet = new OutletSubTypesDataSet();

			try
			{
				SqlDataAdapter dataAdapter = new SqlDataAdapter();
				SqlCommand selectCommand = new SqlCommand(ScriptProvider.OutletSubTypes, DatabaseConnection);
				selectCommand.CommandTimeout = 30;
				// The script value is the stored procedure name; it takes no parameters and has a
				// 30 second timeout.
				selectCommand.CommandType = CommandType.StoredProcedure;
				dataAdapter.SelectCommand = selectCommand;

				// Fetches the mapping under the key OutletSubType, the data set table name
				// TableMapping registers it with.
				dataAdapter.TableMappings.Add(CopyOfTableMapping(OutletSubType.DataSetTable));

				dataAdapter.Fill(dataSet, OutletSubType.SourceTable);

			}
			catch (SystemException ex)
			{
				// SqlException and other SystemException types become a new SystemException
				// carrying the module name and the original message; other exception types pass
				// through unchanged.
				throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, ex.Message));
			}
            finally
            {
                // Closes the connection on success and failure alike.
                DatabaseConnection.Close();
            }

			return dataSet;
		}

        /// <summary>
        /// Gets list of outlet subtypes
        /// </summary>
        /// <returns>Outlet subtypes list</returns>
        public List<OutletSubTypeEntity> GetList()
        {
            return GetFilledList(GetData().OutletSubType.DefaultView);
        }

        /// <summary>
        /// Gets list of Outlet SubTypes list
        /// </summary>
        /// <param name="filterExpression">Filter expression</param>
        /// <returns>Outlet SubTypes list</returns>
        public List<OutletSubTypeEntity> GetList(string filterExpression)
        {
            OutletSubTypesDataSet dataSet = GetData();
            // A null or empty filter shows every row; an expression such as "OLTypeIdColumn = 3"
            // keeps only the subtypes of that type, and a malformed one throws here.
            dataSet.OutletSubType.DefaultView.RowFilter = filterExpression;
            return GetFilledList(dataSet.OutletSubType.DefaultView);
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
				// Built on the first read and reused afterwards.
				if (_tableMapping == null)
				{
					_tableMapping = new Dictionary<String, DataTableMapping>();

					DataTableMapping outletSubTypeMapping = new DataTableMapping(OutletSubType.SourceTable, OutletSubType.DataSetTable);

                    // The column order in this array does not matter, because each mapping is
                    // matched by name.
                    outletSubTypeMapping.ColumnMappings.AddRange(new DataColumnMapping[]{
						OLSubTypeId,
						OLSubTypeName,
						OLTypeId,
						Status });

					_tableMapping.Add(OutletSubType.DataSetTable, outletSubTypeMapping);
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
        private List<OutletSubTypeEntity> GetFilledList(DataView outletType)
        {

            // Stays null until a row is read, so an empty or fully filtered view returns null
            // instead of an empty list.
            List<OutletSubTypeEntity> outletSubTypeList = null;

            try
            {
                foreach (DataRowView outTypeData in outletType)
                {
                    if (outletSubTypeList == null)
                    {
                        outletSubTypeList = new List<OutletSubTypeEntity>();
                    }
                    // OLSubTypeIdColumn is parsed via its string form, for example 15 to "15" to
                    // 15L; DateTime.MinValue is always passed in place of a date from the row.
                    outletSubTypeList.Add(new OutletSubTypeEntity(
                        long.Parse(outTypeData[OLSubTypeId.DataSetColumn].ToString()),
                        outTypeData[OLSubTypeName.DataSetColumn].ToString(),
                        DataConvertorHelper.GetDBNullInt32Checked(outTypeData[OLTypeId.DataSetColumn]),
                        DateTime.MinValue,
                        DataConvertorHelper.GetDBNullInt32Checked(outTypeData[Status.DataSetColumn])));
                }
            }
            catch (Exception ex)
            {
                // Failures inside the loop, such as a FormatException from a DBNull id, are
                // rethrown with the provider type and module name in the message and the original
                // as inner exception.
                throw new Exception(string.Format(Resource.EntityProcessingException, this.GetType(), ModuleName), ex);
            }
            return outletSubTypeList;
        }

        #endregion
    }
}
