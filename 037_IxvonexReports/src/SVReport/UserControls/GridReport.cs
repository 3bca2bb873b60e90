using System.Data;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.DataProvider.Providers;
using Ixvonex.Reports.Localization;
using Ixvonex.Reports.UserControls;

namespace Ixvonex.Reports.SVReport.UserControls
{
    /// <summary>
    /// An SV report shown as a plain grid of its provider's table: every report but the TOP10 active
    /// outlets, which has its own pivot.
    /// </summary>
    public class GridReport : ReportBase
    {
        private readonly ReportType reportType;
        private readonly GridControl uiGrid = new GridControl();
        private readonly GridView uiGridView = new GridView();

        public GridReport(ReportType reportType)
        {
            this.reportType = reportType;
            uiGrid.MainView = uiGridView;
            uiGrid.Dock = DockStyle.Fill;
            Controls.Add(uiGrid);
            Dock = DockStyle.Fill;
        }

        #region Overrides of ReportBase

        public override ReportType RepType
        {
            get { return reportType; }
        }

        public override object ContentControl
        {
            get { return uiGrid; }
        }

        protected override void PopulateReportEngine()
        {
            uiGrid.DataSource = GetReportData();
            SetupColumns();
        }

        /// <summary>
        /// Captions come from the report's own resource (ReportName_Column) where it has one, else
        /// from the shared one (Column).
        /// </summary>
        public override void SetupColumns()
        {
            foreach (GridColumn column in uiGridView.Columns)
            {
                column.Caption = LocalizationProvider.GetText(reportType + "_" + column.FieldName)
                                 ?? LocalizationProvider.GetText(column.FieldName) ?? column.FieldName;
            }
        }

        #endregion

        private DataTable GetReportData()
        {
            switch (reportType)
            {
                case ReportType.CoverageAnalysis:
                    return new CoverageAnalysisDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.CoverageAnalysisNew:
                    return new CoverageAnalysisNewDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.FailedVisits:
                    return new FailedVisitsDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.OutletBase:
                    return new OutletBaseDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.ProductsMotion:
                    return new ProductsMotionDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.RoutesByOutlets:
                    return new RoutesByOutletsDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.StockturnAnalysis:
                    return new StockturnAnalysisDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.TurnoverByMoney:
                    return new TurnoverByMoneyDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.TurnoverByTare:
                    return new TurnoverByTareDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.VisitCommentsAnalysis:
                    return new VisitCommentsAnalysisDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                case ReportType.VisitsAnalysis:
                    return new VisitsAnalysisDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
                default:
                    return new VisitsAnalysisNewDataProvider().GetReportData(ReportStartDate, ReportEndDate, MerchandiserCollection);
            }
        }
    }
}
