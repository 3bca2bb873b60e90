/*
 * Loads outlet groups through a stored procedure into an OutletGroupsDataSet and converts the rows
 * into OutletGroupEntity objects. GetData fills the OutletGroup table using the mapping from
 * TableMapping and then closes the connection. The GetList overloads set a filter on the default
 * view and pass it to GetFilledList. Errors while reading become a SystemException with a
 * ReportBuildingError message. Errors while building entities become an Exception with an
 * EntityProcessingException message and the cause as inner exception.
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
	/// The class is responsible for retrieving data from database.
	/// </summary>
	class OutletGroupsDataProvider : DataProviderBase
	{
		#region Query specification

		/// <summary>
		/// Source table tblOutletGroups maps to data set table OutletGroup; GetData fills by the
		/// source name, and TableMapping registers the mapping under the data set name.
		/// </summary>
		protected DataTableMapping OutletGroup = new DataTableMapping("tblOutletGroups", "OutletGroup");

		protected DataColumnMapping OLGroupId = new DataColumnMapping("OLGroup_id", "OLGroupIdColumn");
		protected DataColumnMapping OLGroupName = new DataColumnMapping("OLGroup_name", "OLGroupNameColumn");
		protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
		protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");

		#endregion

		#region Properties

		/// <summary>
		/// Getting module name.
		/// </summary>
		public override string ModuleName
		{
			get { return "OutletGroups"; }
		}

		#endregion

		#region Get data

		/// <summary>
		/// Gets data from database.
		/// </summary>
		/// <returns>outlet groups dataset</returns>
		public OutletGroupsDataSet GetData()
		{
			OutletGroupsDataSet dataSet = new OutletGroupsDataSet();

			try
			{
				SqlDataAdapter dataAdapter = new SqlDataAdapter();
				SqlCommand selectCommand = new SqlCommand(ScriptProvider.OutletGroups, DatabaseConnection);
				selectCommand.CommandTimeout = 30;
				// ScriptProvider.OutletGroups is executed as a stored procedure name with no
				// parameters and a 30 second timeout.
				selectCommand.CommandType = CommandType.StoredProcedure;
				dataAdapter.SelectCommand = selectCommand;

				dataAdapter.TableMappings.Add(CopyOfTableMapping(OutletGroup.DataSetTable));

				// The mapping renames source columns on the way in, for example OLGroup_name to
				// OLGroupNameColumn, which GetFilledList reads.
				dataAdapter.Fill(dataSet, OutletGroup.SourceTable);

			}
			catch (SystemException ex)
			{
				// Only SystemException types, including SqlException, are caught; others propagate
				// unchanged, and the finally block still closes the connection.
				throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, ex.Message));
			}
            finally
            {
                DatabaseConnection.Close();
            }

			return dataSet;
		}

        /// <summary>
        /// Getting outlet groups list.
        /// </summary>
        /// <returns>Outlet groups list</returns>
        public List<OutletGroupEntity> GetList()
        {
            return GetFilledList(GetData().OutletGroup.DefaultView);
        }
        /// <summary>
        /// Gets outlet groups list by filter.
        /// </summary>
        /// <param name="filterExpression">Filter expression</param>
        /// <returns>Outlet groups list</returns>
        public List<OutletGroupEntity> GetList(string filterExpression)
        {
            OutletGroupsDataSet dataSet = GetData();
            // Assigned even when null or empty, which DataView treats as no filter; a malformed
            // expression throws here, outside GetFilledList's wrapping.
            dataSet.OutletGroup.DefaultView.RowFilter = filterExpression;
            return GetFilledList(dataSet.OutletGroup.DefaultView);
        }
		#endregion

		#region Table Mapping Definition

		/// <summary>
        /// Gives the corresponding table mapping areas for the retrieved data.
		/// </summary>
		protected override IDictionary<String, DataTableMapping> TableMapping
		{
			get
			{
				// Built on the first read and reused afterwards, keyed by the data set table name
				// GetData passes to CopyOfTableMapping.
				if (_tableMapping == null)
				{
					_tableMapping = new Dictionary<String, DataTableMapping>();

					DataTableMapping outletGroupMapping = new DataTableMapping(OutletGroup.SourceTable, OutletGroup.DataSetTable);

					outletGroupMapping.ColumnMappings.AddRange(new DataColumnMapping[]{ 
						OLGroupId,
						OLGroupName,
						Status});

					_tableMapping.Add(OutletGroup.DataSetTable, outletGroupMapping);
				}

				return _tableMapping;
			}
		}
		#endregion

        #region Private Methods

        /// <summary>
        /// Filling the Outlet groups list
        /// </summary>
        /// <param name="outletGroup"></param>
        /// <returns></returns>
        private List<OutletGroupEntity> GetFilledList(DataView outletGroup)
        {
            // Null until the first row, so an empty view or a filter matching nothing returns null
            // rather than an empty list.
            List<OutletGroupEntity> outletGrouplist = null;

            try
            {
                foreach (DataRowView outGroupData in outletGroup)
                {
                    if (outletGrouplist == null)
                    {
                        outletGrouplist = new List<OutletGroupEntity>();
                    }
                    // The id is parsed from its string form, so 7 becomes "7" and then 7L; the
                    // date argument is always DateTime.MinValue rather than a row value.
                    outletGrouplist.Add(new OutletGroupEntity(
                        long.Parse(outGroupData[OLGroupId.DataSetColumn].ToString()),
                        outGroupData[OLGroupName.DataSetColumn].ToString(),
                        DateTime.MinValue,
                        DataConvertorHelper.GetDBNullInt32Checked(outGroupData[Status.DataSetColumn])));
                }
            }
            catch (Exception ex)
            {
                // Any failure in the loop, such as a FormatException from a DBNull id, is rethrown
                // with the provider type and module name in the message and the original exception
                // as inner exception.
                throw new Exception(string.Format(Resource.EntityProcessingException, this.GetType(), ModuleName), ex);
            }
            return outletGrouplist;
        }

        #endregion
    }
}
