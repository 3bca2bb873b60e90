using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.ConfigXmlParser.GridExtension;

namespace Ixvonex.Reports.BaseReportControl
{
    /// <summary>
    /// The view of a report table. It hands out the custom-draw arguments of headers and footer
    /// cells, so the print info draws them as the screen does.
    /// </summary>
    public class CustomGridView : GroupBandedView
    {
        public CustomGridView()
        {
        }

        public CustomGridView(GridControl grid)
            : base(grid)
        {
        }

        /// <summary>
        /// Raises CustomDrawFooterCell for the column's summary cell and returns its arguments.
        /// </summary>
        public FooterCellCustomDrawEventArgs GetCustomDrawCellArgs(GraphicsCache cache, Rectangle rect, GridColumn column)
        {
            var info = new HeaderObjectInfoArgs { Bounds = rect, CaptionRect = rect, DisplayText = column.SummaryText };
            var args = new FooterCellCustomDrawEventArgs(cache, GridControl.InvalidRowHandle, column, info);
            RaiseCustomDrawFooterCell(args);
            return args;
        }

        public BandHeaderCustomDrawEventArgs GetCustomDrawBandArgs(GraphicsCache cache, Rectangle rect, GridBand band)
        {
            var info = new HeaderObjectInfoArgs { Bounds = rect, CaptionRect = rect, Caption = band.GetTextCaption() };
            var args = new BandHeaderCustomDrawEventArgs(cache, band, info);
            RaiseCustomDrawBandHeader(args);
            return args;
        }

        public ColumnHeaderCustomDrawEventArgs GetCustomDrawHeaderArgs(GraphicsCache cache, Rectangle rect, GridColumn column)
        {
            var info = new HeaderObjectInfoArgs { Bounds = rect, CaptionRect = rect, Caption = column.GetTextCaption() };
            var args = new ColumnHeaderCustomDrawEventArgs(cache, column, info);
            RaiseCustomDrawColumnHeader(args);
            return args;
        }
    }
}
