/*
 * Defines the DataSet for the VisitCommentsAnalysis report: one table of 15 columns. The table is
 * created and added to Tables in the constructor, and ReportEntries returns that same instance.
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the VisitCommentsAnalysis report: one table "VisitCommentsAnalysis" with the columns its provider fills.
    /// </summary>
    public class VisitCommentsAnalysisDataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public VisitCommentsAnalysisDataSet()
        {
            DataSetName = "VisitCommentsAnalysisDataSet";
            tableReportEntries = new ReportEntriesDataTable();
            Tables.Add(tableReportEntries);
        }

        /// <summary>
        /// The property name differs from the table name, so a string lookup needs
        /// Tables["VisitCommentsAnalysis"]; Tables["ReportEntries"] returns null.
        /// </summary>
        public ReportEntriesDataTable ReportEntries
        {
            get { return tableReportEntries; }
        }

        public class ReportEntriesDataTable : DataTable
        {
            public ReportEntriesDataTable()
                : base("VisitCommentsAnalysis")
            {
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletTradingNameColumn", typeof(string));
                Columns.Add("OutletAddressColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                // Both status columns are typed string, so they hold status text rather than
                // numeric codes.
                Columns.Add("MerchandiserStatusColumn", typeof(string));
                Columns.Add("OutletStatusColumn", typeof(string));
                // This is the only date column in the set, and like every column here it accepts
                // DBNull.
                Columns.Add("OutletCardDateColumn", typeof(DateTime));
                Columns.Add("ReasonColumn", typeof(string));
                Columns.Add("NotVisitedCommentsColumn", typeof(string));
                Columns.Add("CommentsByVisitColumn", typeof(string));
            }
        }
    }
}
