namespace Ixvonex.Reports.DataProvider.Entities
{
    using System;
    using System.Data;

    /// <summary>
    /// Typed data set of the VisitsAnalysis report: one table "VisitsAnalysis" with the columns its provider fills.
    /// </summary>
    public class VisitsAnalysisNewDataSet : DataSet
    {
        private readonly ReportEntriesDataTable tableReportEntries;

        public VisitsAnalysisNewDataSet()
        {
            DataSetName = "VisitsAnalysisNewDataSet";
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
                : base("VisitsAnalysis")
            {
                Columns.Add("SupervisorNameColumn", typeof(string));
                Columns.Add("MerchandiserNameColumn", typeof(string));
                Columns.Add("OutletVisitedNumberColumn", typeof(long));
                Columns.Add("OutletVisitedIsEffectiveColumn", typeof(long));
                Columns.Add("OLScheduleColumn", typeof(long));
                Columns.Add("OutletIDColumn", typeof(long));
                Columns.Add("OutletExternalCodeColumn", typeof(string));
                Columns.Add("OutletTypeColumn", typeof(string));
                Columns.Add("OutletSubTypeColumn", typeof(string));
                Columns.Add("OutletNameColumn", typeof(string));
                Columns.Add("OutletDeliveryAddressColumn", typeof(string));
                Columns.Add("ProductGroupNameColumn", typeof(string));
                Columns.Add("ProductTypeNameColumn", typeof(string));
                Columns.Add("UnitNameColumn", typeof(string));
                Columns.Add("PackingCapacityColumn", typeof(decimal));
                Columns.Add("PackingTypeColumn", typeof(string));
                Columns.Add("ProductCnNameColumn", typeof(string));
                Columns.Add("ProximityFactorColumn", typeof(string));
                Columns.Add("PLANNEDColumn", typeof(long));
                Columns.Add("EFFECTIVEPLANNEDColumn", typeof(long));
            }
        }
    }
}
