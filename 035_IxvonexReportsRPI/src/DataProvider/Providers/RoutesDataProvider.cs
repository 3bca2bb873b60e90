/*
 * Loads route rows from SQL text scripts into a RoutesDataSet and turns them into RouteEntity
 * lists. GetData and GetUniqueNamesData each run their own script into the Route table through the
 * same cached table mapping, then close the shared connection. GetList and GetNamesList call
 * GetData, apply an optional row filter to the table's default view, and pass that view to a
 * private builder. GetFilledList copies ids, names and keys from each row. GetFilledNamesList
 * numbers the rows in view order and keeps only the name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.RPI.DataProvider.Helpers;
using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.Localization;


namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// The Routes data provider class
    /// </summary>
    internal class RoutesDataProvider : DataProviderBase
    {
        #region Properties

        /// <summary>
        /// Gets the name of the data provider module
        /// </summary>
        /// <value>The name of the module</value>
        public override string ModuleName
        {
            get { return "Routes"; }
        }

        #region tblRoutes Mapping

        protected DataTableMapping Route = new DataTableMapping("tblRoutes", "Route");
        protected DataColumnMapping RouteId = new DataColumnMapping("Route_id", "RouteIdColumn");
        protected DataColumnMapping RouteName = new DataColumnMapping("RouteName", "RouteNameColumn");
        protected DataColumnMapping MerchId = new DataColumnMapping("Merch_id", "MerchIdColumn");
        protected DataColumnMapping CityId = new DataColumnMapping("City_id", "CityIdColumn");
        protected DataColumnMapping IsOrdered = new DataColumnMapping("isOrdered", "IsOrderedColumn");
        protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");

        #endregion

        /// <summary>
        /// Gets the tables mapped as part of the class.
        /// </summary>
        /// <value>The table mapping.</value>
        protected override IDictionary<string, DataTableMapping> TableMapping
        {
            get
            {
                // Only RouteId, RouteName, MerchId and CityId get data set names here, and the
                // entity builders read exactly those names. The dictionary is built once and
                // reused.
                if (_tableMapping == null)
                {
                    _tableMapping = new Dictionary<string, DataTableMapping>();
                    DataTableMapping route = new DataTableMapping(Route.SourceTable, Route.DataSetTable);
                    route.ColumnMappings.AddRange(new DataColumnMapping[] { RouteId, RouteName, MerchId, CityId });
                    _tableMapping.Add(Route.DataSetTable, route);
                }

                return _tableMapping;
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="RoutesDataProvider"/> class.
        /// </summary>
        public RoutesDataProvider()
        {
            
        }

        #endregion

        /// <summary>
        /// Get Routes dataSet.
        /// </summary>
        /// <returns>Routes DataSet</returns>
        public RoutesDataSet GetData()
        {
            // A new data set is built on every call with no caching. Each GetList therefore reads
            // current rows, and a row filter set on one result does not carry into the next.
            RoutesDataSet dataSet = new RoutesDataSet();

            try
            {
                SqlDataAdapter sda = new SqlDataAdapter();

                SqlCommand command = new SqlCommand(ScriptProvider.Routes, DatabaseConnection);
                command.CommandTimeout = 30;
                // The script runs as plain SQL text, not as a stored procedure.
                command.CommandType = CommandType.Text;
                sda.SelectCommand = command;

                sda.TableMappings.Add(CopyOfTableMapping(Route.DataSetTable));
                sda.Fill(dataSet, Route.SourceTable);
            }
            catch (SystemException e)
            {
                // Only the message of the caught exception survives, inside the formatted
                // ReportBuildingError text.
                throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, e.Message));
            }
            finally
            {
                DatabaseConnection.Close();
            }

            return dataSet;
        }

        /// <summary>
        /// Same flow as GetData with only the script changed. Rows land in the Route table under
        /// the same Route mapping.
        /// </summary>
        public RoutesDataSet GetUniqueNamesData()
        {
            RoutesDataSet dataSet = new RoutesDataSet();

            try
            {
                SqlDataAdapter sda = new SqlDataAdapter();

                SqlCommand command = new SqlCommand(ScriptProvider.UniqueRouteNames, DatabaseConnection);
                command.CommandTimeout = 30;
                command.CommandType = CommandType.Text;
                sda.SelectCommand = command;

                sda.TableMappings.Add(CopyOfTableMapping(Route.DataSetTable));
                sda.Fill(dataSet, Route.SourceTable);
            }
            catch (SystemException e)
            {
                throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, e.Message));
            }
            finally
            {
                DatabaseConnection.Close();
            }

            return dataSet;
        }

        /// <summary>
        /// Gets the Routes list.
        /// </summary>
        /// <returns></returns>
        public List<RouteEntity> GetList()
        {
            return GetFilledList(GetData().Route.DefaultView);
        }

        /// <summary>
        /// Gets the Routes list filtered with specified expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns></returns>
        public List<RouteEntity> GetList(string filterExpression)
        {
            RoutesDataSet dataSet = GetData();
            // A null or empty filter leaves the view unfiltered, so the call then returns the same
            // as GetList().
            if (!string.IsNullOrEmpty(filterExpression))
            {
                dataSet.Route.DefaultView.RowFilter = filterExpression;
            }
            return GetFilledList(dataSet.Route.DefaultView);
        }

        /// <summary>
        /// Gets the Routes names list filtered with specified expression.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <returns></returns>
        public List<RouteEntity> GetNamesList(string filterExpression)
        {
            // The names list is drawn from GetData, not from GetUniqueNamesData. The filter is
            // applied the same way as in GetList.
            RoutesDataSet dataSet = GetData();
            if (!string.IsNullOrEmpty(filterExpression))
            {
                dataSet.Route.DefaultView.RowFilter = filterExpression;
            }
            return GetFilledNamesList(dataSet.Route.DefaultView);
        }

        /// <summary>
        /// Fills the routes list.
        /// </summary>
        /// <param name="routesView">The routes view.</param>
        /// <returns></returns>
        private List<RouteEntity> GetFilledList(DataView routesView)
        {
            // Stays null when the view has no rows, so callers get null rather than an empty list.
            List<RouteEntity> listRoutes = null;

            try
            {
                foreach (DataRowView rowView in routesView)
                {
                    if (listRoutes == null)
                    {
                        listRoutes = new List<RouteEntity>();
                    }

                    // The route id is parsed from its string form, so a DBNull id becomes an empty
                    // string and a parse failure. The catch below wraps that failure with the type
                    // and module name. MerchId and CityId go through
                    // DataConvertorHelper.GetDBNullInt32Checked instead of a direct conversion.
                    listRoutes.Add(new RouteEntity(Int64.Parse(rowView[RouteId.DataSetColumn].ToString()),
                        rowView[RouteName.DataSetColumn].ToString(),
                        DataConvertorHelper.GetDBNullInt32Checked(rowView[MerchId.DataSetColumn]),
                        DataConvertorHelper.GetDBNullInt32Checked(rowView[CityId.DataSetColumn]), false, -1));
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format(Resource.EntityProcessingException, this.GetType(), ModuleName), ex);
            }

            return listRoutes;
        }

        /// <summary>
        /// Fills the routes names list.
        /// </summary>
        /// <param name="routesView">The routes view.</param>
        /// <returns></returns>
        private List<RouteEntity> GetFilledNamesList(DataView routesView)
        {
            List<RouteEntity> listRoutes = null;
            // Ids are generated, not read: the first row in view order gets 1, the second 2, and
            // so on. Merch and city ids are fixed at -1, and this loop has no try block, so
            // exceptions are not wrapped.
            long id = 0;
            foreach (DataRowView rowView in routesView)
            {
                if (listRoutes == null)
                {
                    listRoutes = new List<RouteEntity>();
                }

                listRoutes.Add(new RouteEntity(++id, rowView[RouteName.DataSetColumn].ToString(), -1, -1, false, -1));
            }

            return listRoutes;
        }
    }
}
