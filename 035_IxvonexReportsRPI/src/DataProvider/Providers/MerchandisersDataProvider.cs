/*
 * Loads merchandiser rows from the database into a typed MerchandisersDataSet and converts them
 * into MerchandiserEntity objects. GetData runs the ScriptProvider.Merchandisers query through an
 * adapter whose table mapping comes from the TableMapping dictionary, so source columns arrive
 * under the data set's column names. Both GetList overloads call GetData, may filter the table's
 * default view, and pass that view to GetFilledList. The connection is closed after every fetch,
 * whether or not it failed.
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
	class MerchandisersDataProvider : DataProviderBase
	{
		#region Query specification

		/// <summary>
		/// Pairs the source table name the adapter fills with the table name inside
		/// MerchandisersDataSet; GetData and TableMapping both rely on these two names.
		/// </summary>
		protected DataTableMapping Merchandiser = new DataTableMapping("tblMerchandisers", "Merchandiser");

		/// <summary>
		/// Each column mapping renames a source column to a data set column; for example Merch_id
		/// arrives as MerchIdColumn, which GetFilledList reads back through DataSetColumn.
		/// </summary>
		protected DataColumnMapping MerchandiserId = new DataColumnMapping("Merch_id", "MerchIdColumn");
		protected DataColumnMapping MerchandiserName = new DataColumnMapping("MerchName", "MerchandiserNameColumn");
		protected DataColumnMapping SupervisorId = new DataColumnMapping("Supervisor_id", "SupervisorIdColumn");
		protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");

		#endregion

		#region Properties


		#endregion


		/// <summary>
		/// Getting module name.
		/// </summary>
		public override string ModuleName
		{
			get { return "Merchandosers"; }
		}

		#region Get data

		/// <summary>
		/// Gets data from database.
		/// </summary>
		/// <returns>Merchandisers dataset</returns>
		public MerchandisersDataSet GetData()
		{
			MerchandisersDataSet dataSet = new MerchandisersDataSet();

			try
			{
				SqlDataAdapter dataAdapter = new SqlDataAdapter();
				// This query runs as plain text with no parameters and a 30 second timeout.
				SqlCommand selectCommand = new SqlCommand(ScriptProvider.Merchandisers, DatabaseConnection);
				selectCommand.CommandTimeout = 30;
				selectCommand.CommandType = CommandType.Text;
				dataAdapter.SelectCommand = selectCommand;

				// Uses the mapping registered under the data set table name Merchandiser, the key
				// TableMapping adds it under.
				dataAdapter.TableMappings.Add(CopyOfTableMapping(Merchandiser.DataSetTable));

				// Fill names the result set tblMerchandisers, applies the mapping so the rows land
				// in the Merchandiser table, and opens the connection itself when it is closed.
				dataAdapter.Fill(dataSet, Merchandiser.SourceTable);

			}
            catch (SystemException ex)
			{
				// SqlException and other SystemException types are rethrown as a new
				// SystemException whose message is the ReportBuildingError text filled with the
				// module name and the original message.
				throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, ex.Message));
			}
            finally
            {
                DatabaseConnection.Close();
            }

			return dataSet;
		}

        /// <summary>
        /// Gets Merchandisers list.
        /// </summary>
        /// <returns>Merchandisers list</returns>
        public List<MerchandiserEntity> GetList()
        {
            return GetFilledList(GetData().Merchandiser.DefaultView);
        }

        /// <summary>
        /// Gets Merchandisers list.
        /// </summary>
        /// <param name="filterExpression">Filter Expression</param>
        /// <returns>Merchandisers list</returns>
        public List<MerchandiserEntity> GetList(string filterExpression)
        {
            MerchandisersDataSet dataSet = GetData();

            // A null or empty expression leaves all rows visible; any other text must be a valid
            // DataView filter written against data set column names, such as "StatusColumn = 2".
            if (!string.IsNullOrEmpty(filterExpression))
            {
                dataSet.Merchandiser.DefaultView.RowFilter = filterExpression;
            }

            return GetFilledList(dataSet.Merchandiser.DefaultView);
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
				// The dictionary is built on the first read and reused afterwards.
				if (_tableMapping == null)
				{
					_tableMapping = new Dictionary<String, DataTableMapping>();

					DataTableMapping merchandiserMapping = new DataTableMapping(Merchandiser.SourceTable, Merchandiser.DataSetTable);

                    merchandiserMapping.ColumnMappings.AddRange(new DataColumnMapping[]{
						MerchandiserId,
						MerchandiserName,
                        SupervisorId,
                        Status });

					_tableMapping.Add(Merchandiser.DataSetTable, merchandiserMapping);
				}

				return _tableMapping;
			}
		}
		#endregion

        #region Private Methods

        /// <summary>
        /// Filling the merchandisers list
        /// </summary>
        /// <param name="merchandisersView"></param>
        /// <returns></returns>
        private List<MerchandiserEntity> GetFilledList(DataView merchandisersView)
        {
            // Stays null until the first row is seen, so a view with no rows, including one whose
            // filter matches nothing, yields null rather than an empty list.
            List<MerchandiserEntity> merchandiserList = null;

            foreach (DataRowView merchandiserData in merchandisersView)
            {
                if (merchandiserList == null)
                {
                    merchandiserList = new List<MerchandiserEntity>();
                }

                // The id goes through its string form into long.Parse, so 42 becomes "42" and then
                // 42L; a DBNull id gives an empty string, and the FormatException that follows is
                // not caught here.
                merchandiserList.Add(
                    new MerchandiserEntity(
                        long.Parse(merchandiserData[MerchandiserId.DataSetColumn].ToString()),
                        merchandiserData[MerchandiserName.DataSetColumn].ToString(),
                        DataConvertorHelper.GetDBNullInt32Checked(merchandiserData[SupervisorId.DataSetColumn]),
                        DataConvertorHelper.GetDBNullInt32Checked(merchandiserData[Status.DataSetColumn])));
            }

            return merchandiserList;
        }

        #endregion

    }
}
