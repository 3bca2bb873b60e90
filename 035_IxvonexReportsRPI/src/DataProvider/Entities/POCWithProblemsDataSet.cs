/*
 * A DataSet with a single "POC" table, built column by column in the constructor, that holds one
 * row per outlet and product with its prices, markups, territory, staff and route.
 * RPIMainControl.LoadPOC binds Tables["POC"] to its grid. The grid shows only the columns that
 * have a localized caption named like the column, so a column renamed here loses its grid column
 * unless the localized text is renamed too.
 */
using System;
using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet filled by the POCWithProblems provider; column names are the providers' mapped DataSet columns
    /// </summary>
    public class POCWithProblemsDataSet : DataSet
    {
        public POCWithProblemsDataSet()
        {
            // The name is set before any table is added, so the set already carries its name when
            // AddTable runs.
            DataSetName = "POCWithProblemsDataSet";
            // AddTable gets the table name followed by alternating column name and column type
            // pairs. The pairs must stay paired: a missing type shifts every later name into a
            // type slot.
            TypedDataSetBuilder.AddTable(this, "POC",
                "OutletIdColumn", typeof(int),
                "OutletNameColumn", typeof(string),
                "OLSubTypeIdColumn", typeof(int),
                "OLSubTypeNameColumn", typeof(string),
                "ProductIdColumn", typeof(int),
                "ProductNameColumn", typeof(string),
                "PTCColumn", typeof(decimal),
                "PTPColumn", typeof(decimal),
                "AreaIdColumn", typeof(int),
                "AreaNameColumn", typeof(string),
                "CityIdColumn", typeof(int),
                "CityNameColumn", typeof(string),
                "DistrictIdColumn", typeof(int),
                "DistrictNameColumn", typeof(string),
                "RegionIdColumn", typeof(int),
                "RegionNameColumn", typeof(string),
                "RPIAimIdColumn", typeof(int),
                "RPTCColumn", typeof(decimal),
                "PTCPreviousPeriodColumn", typeof(decimal),
                "PTPPreviousPeriodColumn", typeof(decimal),
                "HasPriceBeenCutColumn", typeof(bool),
                "IsPriceMatchForRPTCColumn", typeof(bool),
                "ReportMonthColumn", typeof(DateTime),
                "CurrentMarkupColumn", typeof(decimal),
                "PreviousMarkupColumn", typeof(decimal),
                "TotalSalesDALColumn", typeof(decimal),
                "OutletMarkupColumn", typeof(decimal),
                "MerchIdColumn", typeof(int),
                "MerchandiserNameColumn", typeof(string),
                "SupervisorIdColumn", typeof(int),
                "SupervisorNameColumn", typeof(string),
                "DSMIdColumn", typeof(int),
                "DSMNameColumn", typeof(string),
                "RMIdColumn", typeof(int),
                "RMNameColumn", typeof(string),
                "RouteIdColumn", typeof(int),
                "RouteNameColumn", typeof(string));
        }

        /// <summary>
        /// Looks the table up by the same "POC" name given to AddTable. The DataTableCollection
        /// indexer returns null for an unknown name, so a renamed table makes this property null
        /// rather than throwing.
        /// </summary>
        public DataTable POC
        {
            get { return Tables["POC"]; }
        }
    }
}
