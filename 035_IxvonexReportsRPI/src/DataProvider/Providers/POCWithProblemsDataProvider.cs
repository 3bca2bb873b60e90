/*
 * Fetches report rows for a date range and an optional route into a POCWithProblemsDataSet.
 * GetData chooses a local or central stored procedure by DataAccessLayer.IsLDB and passes both
 * dates and the route id as parameters. It fills the POC table through the column mapping that
 * TableMapping builds on first read, then closes the connection. This provider offers no entity
 * list. On a SystemException it shows an error box and still returns the data set instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.Common;

using Ixvonex.Reports.RPI.Common;
using Ixvonex.Reports.RPI.Localization;
using Ixvonex.Reports.RPI.DataProvider.Entities;

namespace Ixvonex.Reports.RPI.DataProvider.Providers
{
    /// <summary>
    /// DataProvider used for retrieving data from database for PriceOppurtunitiesWithProblems report
    /// </summary>
    public class POCWithProblemsDataProvider : DataProviderBase
    {
        /// <summary>
        /// Name of the module.
        /// </summary>
        public override string ModuleName
        {
            get { return "POCWithProblems"; }
        }

        /// <summary>
        /// Obtains data and fills a new data set.
        /// </summary>
        /// <param name="lowerDate">Lower date of the period.</param>
        /// <param name="upperDate">Upper date of the period.</param>
        /// <param name="routeId">Route identifier, negative for all routes.</param>
        public POCWithProblemsDataSet GetData(DateTime lowerDate, DateTime upperDate, long routeId)
        {
            // Created before the try block so it can be returned even when loading fails.
            var dataSet = new POCWithProblemsDataSet();

            try
            {
                SqlDataAdapter dataAdapter = new SqlDataAdapter();
                
                // IsLDB selects the procedure: ScriptProvider.POCLocal when true, POCCentral
                // otherwise; both receive the same three parameters.
                string script = DataAccessLayer.IsLDB ? ScriptProvider.POCLocal : ScriptProvider.POCCentral;

                SqlCommand selectCommand = new SqlCommand(script, DatabaseConnection);
                // CommandTimeout is in seconds, so the procedure may run up to ten minutes before
                // the call fails.
                selectCommand.CommandTimeout = 600;
                selectCommand.CommandType = System.Data.CommandType.StoredProcedure;
                // Only the date part is sent, so a time of day such as 18:45 on either bound is
                // dropped to midnight.
                selectCommand.Parameters.AddWithValue("@lowerDate", lowerDate.Date);
                selectCommand.Parameters.AddWithValue("@upperDate", upperDate.Date);

                // Zero counts as a real route id; -1 or any other negative value is replaced by
                // DBNull.
                if (routeId >= 0)
                {
                    selectCommand.Parameters.AddWithValue("@Route_id", routeId);
                }
                else
                {
                    // AddWithValue with DBNull still adds @Route_id, so the procedure always
                    // receives all three parameters.
                    selectCommand.Parameters.AddWithValue("@Route_id", DBNull.Value);
                }


                dataAdapter.SelectCommand = selectCommand;

                // The literal key POC matches the key TableMapping registers, because the source
                // and data set table names are both POC.
                dataAdapter.TableMappings.Add(CopyOfTableMapping("POC"));

                // The procedure's first result set is filled as source table POC and, through the
                // mapping, lands in the data set's POC table under renamed columns.
                dataAdapter.Fill(dataSet, "POC");
                
            }
            catch (SystemException ex)
            {
                // The exception is not rethrown; after the error box the method continues to the
                // return with the data set, empty or partly filled.
                ErrorManager.ShowErrorBox(ex.Message);
            }
            finally
            {
                // Closes the connection on every path, including after the error box.
                DatabaseConnection.Close();
            }

            return dataSet;
        }


        #region Table Mapping Definition

        /// <summary>
        /// Table mappings for the data areas.
        /// </summary>
        protected override IDictionary<String, DataTableMapping> TableMapping
        {
            get
            {
                // Built on the first read and reused afterwards; the POC and column mapping fields
                // it reads are set by field initializers, which have run by then even though they
                // are declared below this property.
                if (_tableMapping == null)
                {
                    _tableMapping = new Dictionary<String, DataTableMapping>();

                    DataTableMapping POCMapping = new DataTableMapping(POC.SourceTable, POC.DataSetTable);
                    // Each entry pairs a column name from the procedure with a data set column
                    // name, for example PTC with PTCColumn.
                    POCMapping.ColumnMappings.AddRange(new DataColumnMapping[]{
                        OutletId,
                        OutletName,
                        OutletSubTypeId,
                       OutletSubTypeNameColumn,
                       ProductIdColumn,
                       ProductNameColumn,
                       PTCColumn,
                       PTPColumn,
                       AreaIdColumn,
                       AreaNameColumn,
                       CityIdColumn,
                       CityNameColumn,
                       DistrictIdColumn,
                       DistrictNameColumn,
                       RegionIdColumn,
                       RegionNameColumn,
                       RPIAimIdColumn,
                       RPTCColumn,
                       PTCPreviousPeriodColumn,
                       PTPPreviousPeriodColumn,
                       HasPriceBeenCutColumn,
                       IsPriceMatchForRPTCColumn,
                       ReportMonthColumn,
                       CurrentMarkupColumn,
                       PreviousMarkupColumn,
                       TotalSalesDALColumn,
                       OutletMarkupColumn,
                       MerchIdColumn,
                       MerchandiserNameColumn,
                       SupervisorIdColumn,
                       SupervisorNameColumn,
                       DSMIdColumn,
                       DSMNameColumn,
                       RMIdColumn,
                       RMNameColumn, RouteIdColumn, RouteNameColumn});

                  // Keyed by POC.SourceTable; since it equals the data set table name POC, the
                  // lookup in GetData finds this mapping.
                  _tableMapping.Add(POC.SourceTable, POCMapping);
                }

                return _tableMapping;
            }
        }

        /// <summary>
        /// Definition of the POC table.
        /// </summary>
        protected DataTableMapping POC = new DataTableMapping("POC", "POC");

        #region Table rows.
        #region POC
        /// <summary>
        /// The left name is the column the procedure returns and the right name is the data set
        /// column it fills; for example OL_id arrives as OutletIdColumn.
        /// </summary>
        protected DataColumnMapping OutletId = new DataColumnMapping("OL_id", "OutletIdColumn");
        protected DataColumnMapping OutletName = new DataColumnMapping("OLName", "OutletNameColumn");
        protected DataColumnMapping OutletSubTypeId = new DataColumnMapping("OLSubType_Id", "OLSubTypeIdColumn");
        protected DataColumnMapping OutletSubTypeNameColumn = new DataColumnMapping("OLSubTypeName", "OLSubTypeNameColumn");
        protected DataColumnMapping ProductIdColumn = new DataColumnMapping("Product_Id", "ProductIdColumn");
        protected DataColumnMapping ProductNameColumn = new DataColumnMapping("ProductName", "ProductNameColumn");
        protected DataColumnMapping PTCColumn = new DataColumnMapping("PTC", "PTCColumn");
        protected DataColumnMapping PTPColumn = new DataColumnMapping("PTP", "PTPColumn");
        protected DataColumnMapping AreaIdColumn = new DataColumnMapping("Area_Id", "AreaIdColumn");
        protected DataColumnMapping AreaNameColumn = new DataColumnMapping("Area_name", "AreaNameColumn");
        protected DataColumnMapping CityIdColumn = new DataColumnMapping("City_Id", "CityIdColumn");
        protected DataColumnMapping CityNameColumn = new DataColumnMapping("City_name", "CityNameColumn");
        protected DataColumnMapping DistrictIdColumn = new DataColumnMapping("District_Id", "DistrictIdColumn");
        protected DataColumnMapping DistrictNameColumn = new DataColumnMapping("District_name", "DistrictNameColumn");
        protected DataColumnMapping RegionIdColumn = new DataColumnMapping("Region_Id", "RegionIdColumn");
        protected DataColumnMapping RegionNameColumn = new DataColumnMapping("Region_name", "RegionNameColumn");
        protected DataColumnMapping RPIAimIdColumn = new DataColumnMapping("RPI_Aim_ID", "RPIAimIdColumn");
        protected DataColumnMapping RPTCColumn = new DataColumnMapping("RPTC", "RPTCColumn");
        protected DataColumnMapping PTCPreviousPeriodColumn = new DataColumnMapping("PTCPreviousPeriod", "PTCPreviousPeriodColumn");
        protected DataColumnMapping PTPPreviousPeriodColumn = new DataColumnMapping("PTPPreviousPeriod", "PTPPreviousPeriodColumn");
        protected DataColumnMapping HasPriceBeenCutColumn = new DataColumnMapping("HasPriceBeenCut", "HasPriceBeenCutColumn");
        protected DataColumnMapping IsPriceMatchForRPTCColumn = new DataColumnMapping("IsPriceMatchForRPTC", "IsPriceMatchForRPTCColumn");
        protected DataColumnMapping ReportMonthColumn = new DataColumnMapping("ReportMonth", "ReportMonthColumn");
        protected DataColumnMapping CurrentMarkupColumn = new DataColumnMapping("CurrentMarkup", "CurrentMarkupColumn");
        protected DataColumnMapping PreviousMarkupColumn = new DataColumnMapping("PreviousMarkup", "PreviousMarkupColumn");
        protected DataColumnMapping TotalSalesDALColumn = new DataColumnMapping("TotalSalesDAL", "TotalSalesDALColumn");
        protected DataColumnMapping OutletMarkupColumn = new DataColumnMapping("OutletMarkup", "OutletMarkupColumn");
        protected DataColumnMapping MerchIdColumn = new DataColumnMapping("Merch_Id", "MerchIdColumn");
        protected DataColumnMapping MerchandiserNameColumn = new DataColumnMapping("MerchName", "MerchandiserNameColumn");
        protected DataColumnMapping SupervisorIdColumn = new DataColumnMapping("Supervisor_Id", "SupervisorIdColumn");
        protected DataColumnMapping SupervisorNameColumn = new DataColumnMapping("Supervisor_name", "SupervisorNameColumn");
        protected DataColumnMapping DSMIdColumn = new DataColumnMapping("DSM_Id", "DSMIdColumn");
        protected DataColumnMapping DSMNameColumn = new DataColumnMapping("DSM_Name", "DSMNameColumn");
        protected DataColumnMapping RMIdColumn = new DataColumnMapping("RM_Id", "RMIdColumn");
        protected DataColumnMapping RMNameColumn = new DataColumnMapping("RM_Name", "RMNameColumn");
        protected DataColumnMapping RouteIdColumn = new DataColumnMapping("Route_Id", "RouteIdColumn");
        protected DataColumnMapping RouteNameColumn = new DataColumnMapping("RouteName", "RouteNameColumn");
        #endregion

        #endregion

        #endregion
    }
}
