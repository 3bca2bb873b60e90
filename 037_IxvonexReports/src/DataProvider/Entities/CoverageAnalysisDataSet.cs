/*
 * Holds the CoverageAnalysis report rows in one ReportEntriesDataTable that is built in the
 * constructor, added to Tables and returned by ReportEntries, so both paths reach the same table.
 * The table's name is "CoverageAnalysis", which differs from the set's name
 * "CoverageAnalysisDataSet".
 */
namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the CoverageAnalysis report: one table "CoverageAnalysis" with the columns its provider fills.
    /// </summary>
    public class CoverageAnalysisDataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public CoverageAnalysisDataSet()
        {
            DataSetName = "CoverageAnalysisDataSet";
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
                : base("CoverageAnalysis")
            {
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                // The visited, active, remains and schedule columns are all longs.
                Columns.Add("OutletVisitedNumberColumn", typeof(long));
                Columns.Add("OutletActiveNumberColumn", typeof(long));
                Columns.Add("OutletHasRemainsColumn", typeof(long));
                Columns.Add("OLScheduleColumn", typeof(long));
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                // OutletCardDateColumn is a DateTime column, and a row without a date can hold
                // DBNull, because no column here is made non-nullable.
                Columns.Add("OutletCardDateColumn", typeof(DateTime));
                Columns.Add("ProductGroupNameColumn", typeof(string));
                Columns.Add("ProductTypeNameColumn", typeof(string));
                Columns.Add("UnitNameColumn", typeof(string));
                // PackingCapacityColumn is a decimal, so fractional values keep their exact
                // digits.
                Columns.Add("PackingCapacityColumn", typeof(decimal));
                Columns.Add("PackingTypeColumn", typeof(string));
                Columns.Add("ProductCnNameColumn", typeof(string));
                Columns.Add("ProximityFactorColumn", typeof(string));
                // BelongingTOPSKUColumn is the table's only bool column.
                Columns.Add("BelongingTOPSKUColumn", typeof(bool));
                // OlCompletedPlanColumn is a long and is added last, so it is the final column by
                // index.
                Columns.Add("OlCompletedPlanColumn", typeof(long));
            }
        }
    }
}
