/*
 * Holds the ActiveOutletsTOP10 report rows in one ReportEntriesDataTable. The constructor builds
 * that table and adds it to Tables, and ReportEntries returns the same instance, so rows added
 * through either path land in one table. The table is named "ActiveOutletsTOP10", while the set is
 * named "ActiveOutletsTOP10DataSet".
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the ActiveOutletsTOP10 report: one table "ActiveOutletsTOP10" with the columns its provider fills.
    /// </summary>
    public class ActiveOutletsTOP10DataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public ActiveOutletsTOP10DataSet()
        {
            DataSetName = "ActiveOutletsTOP10DataSet";
            // The table is created once; the field is readonly, so ReportEntries returns the same
            // table for the set's whole life.
            tableReportEntries = new ReportEntriesDataTable();
            Tables.Add(tableReportEntries);
        }

        public ReportEntriesDataTable ReportEntries
        {
            get { return tableReportEntries; }
        }

        public class ReportEntriesDataTable : DataTable
        {
            /// <summary>
            /// Code that reads these rows by name must use the names exactly as written here, each
            /// with its "Column" suffix.
            /// </summary>
            public ReportEntriesDataTable()
                : base("ActiveOutletsTOP10")
            {
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                Columns.Add("CityNameColumn", typeof(string));
                Columns.Add("DistrictNameColumn", typeof(string));
                // OutletIDColumn is a long, while MerchandiserIDColumn below is an int, so stored
                // values must be of those types.
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletStatusColumn", typeof(string));
                Columns.Add("CustomerNameColumn", typeof(string));
                Columns.Add("RegionNameColumn", typeof(string));
                Columns.Add("MerchandiserIDColumn", typeof(int));
                Columns.Add("MerchandiserStatusColumn", typeof(string));
                Columns.Add("AreaNameColumn", typeof(string));
                Columns.Add("TerritoryTypeColumn", typeof(string));
                Columns.Add("ProximityFactorColumn", typeof(string));
                // OutletHasColumn holds a long, not a bool, and is the last column by index.
                Columns.Add("OutletHasColumn", typeof(long));
            }
        }
    }
}
