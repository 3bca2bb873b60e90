// Stands in for DevExpress.XtraGrid.Views.Printing.BandedGridViewPrintInfo: lays a banded view's headers and footer out as bricks.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid.Views.Printing
{
    public partial class BandedGridViewPrintInfo
    {
        private BrickStyle currentStyle;

        public BandedGridViewPrintInfo(PrintInfoArgs args)
        {
            View = (BandedGridView)args.View;
            int x = 0;
            foreach (var column in View.VisibleColumns)
            {
                // Every column and band brick is a fixed 20 pixels high and placed side by side by
                // width. DevExpress instead sizes print headers from their appearances and the
                // band layout.
                var info = new PrintColumnInfo { Column = column, Bounds = new Rectangle(x, 0, column.Width, 20) };
                Columns.Add(info);
                x += column.Width;
            }
            x = 0;
            foreach (GridBand band in View.Bands)
            {
                if (!band.Visible) continue;
                int width = 0;
                foreach (BandedGridColumn column in band.Columns) if (column.Visible) width += column.Width;
                Bands.Add(new PrintBandInfo { Band = band, Bounds = new Rectangle(x, 0, width, 20) });
                x += width;
            }
            HeaderY = View.OptionsView.ShowBands ? 20 : 0;
        }

        public BandedGridView View { get; private set; }
        public BandedGridViewPrintAppearances AppearancePrint { get { return View.AppearancePrint; } }
        public BrickStyleCollection Bricks { get; } = new BrickStyleCollection();
        public List<PrintColumnInfo> Columns { get; } = new List<PrintColumnInfo>();
        public List<PrintColumnInfo> ColumnsInfo { get { return Columns; } }
        public List<PrintBandInfo> Bands { get; } = new List<PrintBandInfo>();
        public int Indent { get; protected set; }
        public int Y { get; protected set; }
        public int HeaderY { get; protected set; }

        protected int CalcStyleHeight(AppearanceObject appearance)
        {
            return TextRenderer.MeasureText("Wg", appearance.Font).Height;
        }

        /// <summary>
        /// The graph argument is ignored here, and the style is kept only for this class's
        /// DrawTextBrick. DevExpress sets it as the brick graphics' default brick style.
        /// </summary>
        protected void SetDefaultBrickStyle(IBrickGraphics graph, BrickStyle style) { currentStyle = style; }

        protected void DrawTextBrick(IBrickGraphics graph, string text, Rectangle rect)
        {
            var style = currentStyle ?? new BrickStyle();
            graph.DrawBrick(new TextBrick(style.Sides, style.BorderWidth, style.BorderColor, style.BackColor, style.ForeColor) { Text = text, Font = style.Font }, rect);
        }

        public virtual void PrintHeader(IBrickGraphics graph)
        {
            PrintBandHeader(graph);
            SetDefaultBrickStyle(graph, Bricks["HeaderPanel"]);
            foreach (var info in Columns) DrawTextBrick(graph, info.Column.GetTextCaption(), info.Bounds);
        }

        protected virtual void PrintBandHeader(IBrickGraphics graph)
        {
            SetDefaultBrickStyle(graph, Bricks["BandPanel"]);
            foreach (var info in Bands) DrawTextBrick(graph, info.Band.GetTextCaption(), info.Bounds);
        }

        public virtual void PrintFooterPanel(IBrickGraphics graph)
        {
            SetDefaultBrickStyle(graph, Bricks["FooterPanel"]);
            foreach (var info in Columns) DrawTextBrick(graph, info.Column.SummaryText, info.Bounds);
        }
    }
}
