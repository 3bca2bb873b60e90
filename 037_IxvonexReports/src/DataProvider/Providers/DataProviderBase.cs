/*
 * Gives every report provider a shared set of column mappings, a lazily created connection, and
 * helpers that build a data adapter or pack merchandiser ids. A subclass supplies ReportName and
 * GetMapping, passes a parameter dictionary to ExecuteAdapterStoredProcedure, adds its mapping to
 * the adapter it gets back, and fills a DataSet with it. The adapter comes back with its
 * connection closed, so Fill opens and closes that connection itself. GetMerchandiserIDs builds
 * the string sent as @merchandisersIDs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Text;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.ModelDataProvider.Entities;

namespace Ixvonex.Reports.DataProvider.Providers
{
    /// <summary>
    /// Contains basic methods and properties for all reports.
    /// </summary>
    public abstract class DataProviderBase : IDisposable
    {
        #region Fileds
        /// <summary>
        /// Created on the first read of DatabaseConnection and reused by every command this
        /// instance builds; Dispose closes it.
        /// </summary>
        SqlConnection _databaseConnection;

        /// <summary>
        /// Each field pairs a source column name (first argument) with a typed DataSet column
        /// (second). They are instance fields, so each provider object owns its own mapping
        /// objects, and a DataColumnMapping can sit in only one ColumnMappings collection at a
        /// time.
        /// </summary>
        protected DataColumnMapping Supervisor_name = new DataColumnMapping("Supervisor_name", "SupervisorNameColumn");
        protected DataColumnMapping MerchName = new DataColumnMapping("MerchName", "MerchandiserNameColumn");
        protected DataColumnMapping OLtype_name = new DataColumnMapping("OLtype_name", "OutletTypeColumn");
        protected DataColumnMapping OLSubTypeName = new DataColumnMapping("OLSubTypeName", "OutletSubTypeColumn");
        /// <summary>
        /// Go by the string arguments, not the field name: this field reads OLTradingName into
        /// OutletTradingNameColumn, while the field OLTradingName reads OLName into
        /// OutletNameColumn.
        /// </summary>
        protected DataColumnMapping OLName = new DataColumnMapping("OLTradingName", "OutletTradingNameColumn");
        protected DataColumnMapping OLDeliveryAddress = new DataColumnMapping("OLDeliveryAddress", "OutletDeliveryAddressColumn");
        protected DataColumnMapping OLTradingName = new DataColumnMapping("OLName", "OutletNameColumn");
        protected DataColumnMapping OLAddress = new DataColumnMapping("OLAddress", "OutletAddressColumn");
        protected DataColumnMapping City_Name = new DataColumnMapping("City_Name", "CityNameColumn");
        protected DataColumnMapping District_Name = new DataColumnMapping("District_Name", "DistrictNameColumn");
        protected DataColumnMapping OL_id = new DataColumnMapping("OL_id", "OutletIDColumn");
        protected DataColumnMapping OL_Code = new DataColumnMapping("OL_Code", "OutletExternalCodeColumn");
        protected DataColumnMapping OutletsSatus = new DataColumnMapping("OutletsSatus", "OutletStatusColumn");
        protected DataColumnMapping Region_Name = new DataColumnMapping("Region_Name", "RegionNameColumn");
        protected DataColumnMapping Merch_Id = new DataColumnMapping("Merch_Id", "MerchandiserIDColumn");
        protected DataColumnMapping MerchandiserStatus = new DataColumnMapping("MerchandiserStatus", "MerchandiserStatusColumn");
        protected DataColumnMapping Product_Id = new DataColumnMapping("Product_Id", "ProductIDColumn");
        protected DataColumnMapping ProductName = new DataColumnMapping("ProductName", "ProductNameColumn");
        protected DataColumnMapping ProdGroupName = new DataColumnMapping("ProdGroupName", "ProductGroupNameColumn");
        protected DataColumnMapping ProdTypeName = new DataColumnMapping("ProdTypeName", "ProductTypeNameColumn");
        protected DataColumnMapping Area_Name = new DataColumnMapping("Area_Name", "AreaNameColumn");
        protected DataColumnMapping Territory_Type = new DataColumnMapping("Territory_Type", "TerritoryTypeColumn");
        protected DataColumnMapping Unit_Name = new DataColumnMapping("Unit_Name", "UnitNameColumn");
        protected DataColumnMapping Packing_Capacity = new DataColumnMapping("Packing_Capacity", "PackingCapacityColumn");
        protected DataColumnMapping Packing_Type = new DataColumnMapping("Packing_Type", "PackingTypeColumn");
        protected DataColumnMapping ProductCnName = new DataColumnMapping("ProductCnName", "ProductCnNameColumn");
        /// <summary>
        /// Both MerchStatus and MerchandiserStatus target MerchandiserStatusColumn from different
        /// source names, so a mapping takes whichever one the procedure returns.
        /// </summary>
        protected DataColumnMapping MerchStatus = new DataColumnMapping("MerchStatus", "MerchandiserStatusColumn");
        protected DataColumnMapping Cust_Name = new DataColumnMapping("Cust_Name", "CustomerNameColumn");
        protected DataColumnMapping OLCardDate = new DataColumnMapping("OLCardDate", "OutletCardDateColumn");
        protected DataColumnMapping Comments = new DataColumnMapping("Comments", "CommentsColumn");
        protected DataColumnMapping ProximityFactor = new DataColumnMapping("ProximityFactor", "ProximityFactorColumn");
        protected DataColumnMapping Population = new DataColumnMapping("Population", "PopulationColumn");
        protected DataColumnMapping OLSchedule = new DataColumnMapping("OLSchedule", "OLScheduleColumn");
        #endregion

        #region Properties
        /// <summary>
        /// Returns name of the report.
        /// </summary>
        public abstract string ReportName { get; }

        /// <summary>
        /// Returns SQL connection based on connection string
        /// and enables connection pooling.
        /// </summary>
        protected SqlConnection DatabaseConnection
        {
            // The first read builds the connection from SettingProvider.ConnectionString, and
            // later reads return that same object. The connection is never opened here.
            get
            {
                // Connection pooling is enabled by default.
                // New connection with same string will re-use 
                // connection from pool. 
                if (_databaseConnection == null)
                {
                    _databaseConnection = new SqlConnection(SettingProvider.ConnectionString);
                }
                return _databaseConnection;
            }
        }
        #endregion

        #region Private methods
        protected SqlDataAdapter ExecuteAdapterCommand(string sqlCommand, Dictionary<string, object> parameters)
        {
            return ExecuteAdapterCommand(sqlCommand, parameters, CommandType.Text);
        }

        /// <summary>
        /// Initializes and returns a data adapter that contains a select query 
        /// with the specified text and connection.
        /// </summary>
        protected SqlDataAdapter ExecuteAdapterStoredProcedure(string spName, Dictionary<string, object> parameters)
        {
            return ExecuteAdapterCommand(spName, parameters, CommandType.StoredProcedure);
        }

        SqlDataAdapter ExecuteAdapterCommand(
            string sqlCommand, Dictionary<string, object> parameters, CommandType commandType)
        {
            SqlDataAdapter adapter = null;
            SqlCommand command = new SqlCommand(sqlCommand, DatabaseConnection);
            command.CommandType = commandType;
            // CommandTimeout counts seconds, so 3000 lets a query run for 50 minutes before it is
            // cancelled.
            command.CommandTimeout = 3000;
            foreach (string paramName in parameters.Keys)
            {
                // AddWithValue infers each parameter's SQL type from its value, and a DBNull.Value
                // entry sends SQL NULL.
                command.Parameters.AddWithValue(paramName, parameters[paramName]);
            }

            try
            {
                adapter = new SqlDataAdapter(command);
                // With Error, Fill throws InvalidOperationException for any result table or column
                // that TableMappings does not cover, so GetMapping must list every column the
                // procedure returns.
                adapter.MissingMappingAction = MissingMappingAction.Error;
            }
            catch (SqlException)
            {
                throw;
            }
            finally
            {
                // The connection was never opened here, so this leaves it closed. Fill later opens
                // it for the read and closes it again because it found it closed.
                DatabaseConnection.Close();
            }
            return adapter;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// Every provider should implement method which returns mapping columns
        /// for a data table.
        /// </summary>
        /// <returns>
        /// DataTableMapping.
        /// </returns>
        protected abstract DataTableMapping GetMapping();
        #endregion

        #region IDisposable implementation
        /// <summary>
        /// Closes the connection only if DatabaseConnection was ever read. GetReportData methods
        /// that open their own SqlConnection leave nothing here to close.
        /// </summary>
        public void Dispose()
        {
            if (_databaseConnection != null)
            {
                _databaseConnection.Close();
            }
        }
        #endregion

        #region Helper methods
        /// <summary>
        /// Right-aligns each id in 10 characters, follows it with a comma, then trims the final
        /// comma. Ids 42 and 1234567 give "        42,   1234567", and entry k starts at offset
        /// 11*k as long as each id fits in 10 characters. A longer id is kept whole and shifts
        /// every later entry. An empty list gives an empty string.
        /// </summary>
        protected static string GetMerchandiserIDs(List<Merchandiser> list)
        {
            const int ID_LENGTH = 10;
            StringBuilder builder = new StringBuilder();
            foreach (Merchandiser merch in list)
            {
                builder.Append(merch.Merch_id.ToString().PadLeft(ID_LENGTH, ' ') + ",");
            }
            return builder.ToString().TrimEnd(new char[] { ',' });
        }
        #endregion
    }
}
