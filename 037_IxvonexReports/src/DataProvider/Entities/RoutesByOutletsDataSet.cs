/*
 * Defines the DataSet for the RoutesByOutlets report: one table of 19 columns. The table is
 * created and added to Tables in the constructor, and ReportEntries returns that same instance.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the RoutesByOutlets report: one table "RoutesByOutlets" with the columns its provider fills.
    /// </summary>
    public class RoutesByOutletsDataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public RoutesByOutletsDataSet()
        {
            DataSetName = "RoutesByOutletsDataSet";
            tableReportEntries = new ReportEntriesDataTable();
            Tables.Add(tableReportEntries);
        }

        /// <summary>
        /// The property name differs from the table name, so string lookups need
        /// Tables["RoutesByOutlets"].
        /// </summary>
        public ReportEntriesDataTable ReportEntries
        {
            get { return tableReportEntries; }
        }

        public class ReportEntriesDataTable : DataTable
        {
            public ReportEntriesDataTable()
                : base("RoutesByOutlets")
            {
                Columns.Add("DateColumn", typeof(DateTime));
                Columns.Add("RouteNameColumn", typeof(string));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletIDColumn", typeof(long));
                // The three counts are decimal, so fractional quantities are kept without
                // rounding.
                Columns.Add("OrdersCountColumn", typeof(decimal));
                Columns.Add("RemaindersCountColumn", typeof(decimal));
                Columns.Add("SalesCountColumn", typeof(decimal));
                // BeginTime, EndTime and Duration are string columns, not DateTime or TimeSpan.
                // They are stored as given and sort as text, so "9:05" comes after "10:00".
                Columns.Add("BeginTimeColumn", typeof(string));
                Columns.Add("EndTimeColumn", typeof(string));
                Columns.Add("DurationColumn", typeof(string));
                Columns.Add("CommentsColumn", typeof(string));
            }
        }
    }
}
