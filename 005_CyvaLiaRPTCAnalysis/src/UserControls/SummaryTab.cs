/*
 * Shows the short-summary table in a read-only grid and hands that grid to the shared export when
 * the report prints or exports.
 */
using System.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using CyvaLia.RPTCAnalysis.Data;

namespace CyvaLia.RPTCAnalysis.UserControls
{
    /// <summary>
    /// Summary tab: the short-summary table as the procedure returns it.
    /// </summary>
    public class SummaryTab : BaseTabReport, IReportTab
    {
        private GridControl gridControl;
        private GridView gridView;

        public SummaryTab()
        {
            TabName = Localization.Resource.Summary;
            gridControl = new GridControl { Dock = System.Windows.Forms.DockStyle.Fill };
            gridView = new GridView { GridControl = gridControl };
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            Controls.Add(gridControl);

            // Whatever table the event passes is bound as it is, with no column setup.
            SourceInitializedEvent += source => gridControl.DataSource = source;
        }

        /// <summary>
        /// The grid goes into the link through the base helper; AllerelUIControl keeps the link it
        /// had if this returns null.
        /// </summary>
        internal override DevExpress.XtraPrintingLinks.CompositeLink ExportTo(Ixvonex.Reports.BaseReportControl.ExportToType exportType, DevExpress.XtraPrintingLinks.CompositeLink compositeLink)
        {
            return ExportGridControlTo(gridControl, compositeLink, exportType);
        }
    }
}
