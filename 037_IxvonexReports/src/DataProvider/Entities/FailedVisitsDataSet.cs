/*
 * Holds the FailedVisits report rows in one ReportEntriesDataTable, named "FailedVisits". The
 * constructor builds the table and adds it to Tables, and ReportEntries returns the same instance,
 * so rows added through either path land in one table. The set itself is named
 * "FailedVisitsDataSet".
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the FailedVisits report: one table "FailedVisits" with the columns its provider fills.
    /// </summary>
    public class FailedVisitsDataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public FailedVisitsDataSet()
        {
            DataSetName = "FailedVisitsDataSet";
            tableReportEntries = new ReportEntriesDataTable();
            Tables.Add(tableReportEntries);
        }

        public ReportEntriesDataTable ReportEntries
        {
            get { return tableReportEntries; }
        }

        public class ReportEntriesDataTable : DataTable
        {
            public ReportEntriesDataTable()
                : base("FailedVisits")
            {
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                // FailedVisitsCountColumn is an int, while OutletIDColumn below is a long.
                Columns.Add("FailedVisitsCountColumn", typeof(int));
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("InaccessibilityReasonColumn", typeof(string));
                // The fact and law addresses are separate string columns, kept apart from the
                // delivery and plain address columns added later.
                Columns.Add("OutletFactAddressNameColumn", typeof(string));
                Columns.Add("OutletLawAddressNameColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                Columns.Add("OutletStatusColumn", typeof(string));
                Columns.Add("MerchandiserStatusColumn", typeof(string));
                Columns.Add("DistrictNameColumn", typeof(string));
                Columns.Add("CityNameColumn", typeof(string));
                // CommentsColumn is a plain string with no length limit set by the table.
                Columns.Add("CommentsColumn", typeof(string));
                // OutletCardDateColumn is the only DateTime column and comes last; like every
                // column here it allows DBNull.
                Columns.Add("OutletCardDateColumn", typeof(DateTime));
            }
        }
    }
}
