/*
 * Prints a banded grid view with custom headers and footer cells, replacing the standard header
 * printing with a band row followed by a column row. Bands and columns flagged for vertical
 * captions are drawn as rotated text into a bitmap and printed as image bricks, while the others
 * are printed as text bricks using a merged header appearance. Footer printing first runs the base
 * footer and then overlays a brick for each summarized column whose custom-draw arguments come
 * back handled. Custom-draw arguments are fetched from the view, so the view must be a
 * CustomGridView.
 */
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Printing;
using DevExpress.XtraPrinting;
using System;
using System.Drawing;
using System.Windows.Forms;
using Ixvonex.Reports.ConfigXmlParser.GridExtension;
namespace Ixvonex.Reports.BaseReportControl
{
    public class CustomGridViewPrintInfo : BandedGridViewPrintInfo
    {
        public CustomGridViewPrintInfo(PrintInfoArgs args) : base(args)
        {
        }
        /// <summary>
        /// Row height used for footer cells: the print footer style height plus 4 pixels of
        /// padding.
        /// </summary>
        public int FooterPanelHeight
        {
            get
            {
                return CalcStyleHeight(AppearancePrint.FooterPanel) + 4;
            }
        }
        /// <summary>
        /// Bands are printed before column headers, and base.PrintHeader is not called, so all
        /// header output comes from these two methods.
        /// </summary>
        public override void PrintHeader(IBrickGraphics graph)
        {
            this.PrintBandHeader(graph);
            this.CustomDrawHeaderCells(graph);
        }
        /// <summary>
        /// The footer panel brick is switched to 12pt Verdana before the base footer is printed,
        /// and the custom cells are drawn on top afterwards.
        /// </summary>
        public override void PrintFooterPanel(IBrickGraphics graph)
        {
            base.Bricks["FooterPanel"].Font = new Font("Verdana", 12f);
            this.SetDefaultBrickStyle(graph, base.Bricks["FooterPanel"]);
            base.PrintFooterPanel(graph);
            this.CustomDrawFooterCells(graph);
        }
        /// <summary>
        /// Draws over the footer only for columns that have a summary, using rectangles built from
        /// each column's row position and the footer row height.
        /// </summary>
        private void CustomDrawFooterCells(IBrickGraphics graph)
        {
            if (!base.View.OptionsPrint.PrintFooter)
                return;
            foreach (PrintColumnInfo info in base.Columns)
            {

                if (info.Column.SummaryItem.SummaryType != SummaryItemType.None)
                {
                    Rectangle rect = Rectangle.Empty;
                    // Indent is added here and removed below, so X ends up equal to Bounds.X.
                    rect.X = info.Bounds.X + base.Indent;
                    rect.Y = info.RowIndex * FooterPanelHeight + 2 + base.Y;
                    rect.Width = info.Bounds.Width;
                    rect.Height = FooterPanelHeight * info.RowCount;
                    rect.X -= base.Indent;
                    // The cell is moved up by its own height from the current Y: with a row height
                    // of 20, RowIndex 0, RowCount 1 and base.Y 100, Y becomes 102 and then 82.
                    rect.Y -= rect.Height;
                    string displayText = string.Empty;
                    TextBrick brick = this.GetTextBrick(info, rect, out displayText);
                    if (brick != null)
                    {
                        graph.DrawBrick(brick, brick.Rect);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null unless the view's custom-draw arguments report Handled, so footer cells
        /// without a handler keep the base rendering. displayText is set either way.
        /// </summary>
        private TextBrick GetTextBrick(PrintColumnInfo colInfo, Rectangle rect, out string displayText)
        {
            GraphicsCache cache = new GraphicsCache(
                          Graphics.FromImage(new Bitmap(rect.Width, rect.Height)));
            FooterCellCustomDrawEventArgs arg =
                                    (this.View as CustomGridView).GetCustomDrawCellArgs(cache, rect, colInfo.Column);
            displayText = arg.Info.DisplayText;
            if (!arg.Handled)
                return null;
            // All four borders are drawn only when the appearance opts into its border color.
            // Otherwise the brick has no border.
            TextBrick textBrick = new TextBrick(
                arg.Appearance.Options.UseBorderColor 
                ? BorderSide.Right | BorderSide.Left | BorderSide.Top | BorderSide.Bottom
                : BorderSide.None,
                                                1f,
                                                arg.Appearance.BorderColor,
                                                arg.Appearance.BackColor,
                                                arg.Appearance.ForeColor);
            textBrick.Rect = rect;
            textBrick.Text = displayText;
            return textBrick;
        }
        /// <summary>
        /// Returns early unless band headers are both printed and shown. Band bounds are shifted
        /// right by the indent, with no vertical offset.
        /// </summary>
        protected override void PrintBandHeader(IBrickGraphics graph)
        {
            if (!base.View.OptionsPrint.PrintBandHeader || !base.View.OptionsView.ShowBands)
            {
                return;
            }
            Rectangle empty = Rectangle.Empty;
            Point p = new Point(base.Indent, 0);
            bool flag = base.View.OptionsPrint.UsePrintStyles;
            this.SetDefaultBrickStyle(graph, base.Bricks["BandPanel"]);
            foreach (PrintBandInfo info in base.Bands)
            {
                GroupBand band = info.Band as GroupBand;
                // Bands that are not GroupBand, or have no vertical caption, print as text using
                // the band's header appearance merged with the print band panel appearance.
                if (band == null || !band.VerticalCaption)
                {
                    empty = info.Bounds;
                    empty.Offset(p);
                    AppearanceObject app = new AppearanceObject();
                    AppearanceHelper.Combine(app, new AppearanceObject[] { info.Band.AppearanceHeader, base.AppearancePrint.BandPanel });
                    this.SetDefaultBrickStyle(graph, base.Bricks.Create(app, BorderSide.All, app.BorderColor, 1));
                    base.DrawTextBrick(graph, info.Band.GetTextCaption(), empty);
                    continue;
                }

                empty = info.Bounds;
                empty.Offset(p);
                string displayText;
                ImageBrick brick;
                this.GetVerticalImageBrick(info, empty, out displayText, out brick);
                if (brick != null)
                {
                    graph.DrawBrick(brick, brick.Rect);
                }

            }
        }

        /// <summary>
        /// Rotates the drawing surface 270 degrees about the point (width, height), so the caption
        /// reads bottom to top. The layout rectangle swaps width and height so the text fills the
        /// bitmap inset by one pixel: for a 30x100 rect it starts at (31, 71) with size 99x29. The
        /// rect is returned unchanged.
        /// </summary>
        private Rectangle CreateVerticalHeader(Rectangle rect, string displayText, Bitmap bmp, AppearanceObject appearanceObject)
        {

            string text = displayText;
            using (Graphics graphics = Graphics.FromImage(bmp))
            {
                graphics.TranslateTransform(rect.Width, rect.Height);
                graphics.RotateTransform(270f);
                graphics.TranslateTransform(-rect.Width, -rect.Height);
                graphics.DrawImage(bmp, new Point(rect.X, rect.Y));
                Rectangle layoutRectangle = new Rectangle(rect.Width + 1, rect.Height - rect.Width + 1, rect.Height - 1, rect.Width - 1);
                graphics.DrawString(text, appearanceObject.GetFont(), new SolidBrush(appearanceObject.GetForeColor()), layoutRectangle, appearanceObject.GetStringFormat());
            }
            return rect;
        }

        private void CustomDrawHeaderCells(IBrickGraphics graph)
        {
            if (!base.View.OptionsPrint.PrintHeader || !base.View.OptionsView.ShowColumnHeaders)
            {
                return;
            }
            // Column header bounds are shifted right by the indent and down to HeaderY.
            Point offset = new Point(base.Indent, this.HeaderY);
            Rectangle empty = Rectangle.Empty;
            this.SetDefaultBrickStyle(graph, base.Bricks["HeaderPanel"]);
            foreach (PrintColumnInfo info in base.Columns)
            {
                DynamicColumn column = info.Column as DynamicColumn;
                empty = info.Bounds;
                empty.Offset(offset);
                if (column == null || !column.VerticalCaption)
                {
                    AppearanceObject app = new AppearanceObject();
                    AppearanceHelper.Combine(app, new AppearanceObject[] { info.Column.AppearanceHeader, base.AppearancePrint.HeaderPanel });
                    this.SetDefaultBrickStyle(graph, base.Bricks.Create(app, BorderSide.All, app.BorderColor, 1));
                    string str = info.Column.GetTextCaption();
                    // ColumnsInfo is looked up at the same index as the column in Columns, so the
                    // two collections are treated as being in the same order. A column with
                    // ShowCaption off prints an empty header cell.
                    if (!base.ColumnsInfo[base.Columns.IndexOf(info)].Column.OptionsColumn.ShowCaption)
                    {
                        str = string.Empty;
                    }
                    base.DrawTextBrick(graph, str, empty);
                }
                else
                {
                    string displayText;
                    ImageBrick brick2;

                    this.GetVerticalImageBrick(info, empty, out displayText, out brick2);
                    if (brick2 != null)
                    {
                        graph.DrawBrick(brick2, brick2.Rect);
                    }
                }
            }
        }
        /// <summary>
        /// Builds a bordered image brick, gray border on white, holding the band caption drawn
        /// vertically. The CustomizationCaption is used when it is not empty, and Caption
        /// otherwise. Any exception leaves the brick null and the text empty, so the caller draws
        /// nothing for that band.
        /// </summary>
        private void GetVerticalImageBrick(PrintBandInfo colInfo, Rectangle rect, out string displayText, out ImageBrick imageBrick)
        {
            try
            {
                Bitmap bmp = new Bitmap(rect.Width, rect.Height);
                GraphicsCache cache = new GraphicsCache(
                              Graphics.FromImage(bmp));

                BandHeaderCustomDrawEventArgs arg =
                                        (this.View as CustomGridView).GetCustomDrawBandArgs(cache, rect, colInfo.Band);
                displayText = string.Empty;
                GroupBand c = arg.Band as GroupBand;
                displayText = c.CustomizationCaption;
                if (c.CustomizationCaption == string.Empty)
                {
                    displayText = c.Caption;
                }

                // Each two-character backslash-n sequence in the caption becomes a real line
                // break.
                displayText = displayText.Replace("\\n", "replace").Replace("replace", "\n");
                BorderSide side = BorderSide.All;
                imageBrick = new ImageBrick(side, 1f, Color.Gray, Color.White);
                rect = CreateVerticalHeader(rect, displayText, bmp, colInfo.Band.AppearanceHeader);
                imageBrick.Rect = rect;
                imageBrick.Image = bmp;
            }
            catch(Exception ex)
            {
                displayText = "";
                imageBrick = null;
            }

        }



        /// <summary>
        /// Column counterpart of the band overload. It takes the caption from the DynamicColumn and
        /// draws it with that column's header appearance, and on any exception it yields a null
        /// brick, so nothing is printed.
        /// </summary>
        private void GetVerticalImageBrick(PrintColumnInfo colInfo, Rectangle rect, out string displayText, out ImageBrick imageBrick)
        {
            try
            {
                Bitmap bmp = new Bitmap(rect.Width, rect.Height);
                GraphicsCache cache = new GraphicsCache(
                              Graphics.FromImage(bmp));

                ColumnHeaderCustomDrawEventArgs arg =
                                        (this.View as CustomGridView).GetCustomDrawHeaderArgs(cache, rect, colInfo.Column);
                displayText = string.Empty;
                DynamicColumn c = arg.Column as DynamicColumn;
                displayText = c.CustomizationCaption;
                if (c.CustomizationCaption == string.Empty)
                {
                    displayText = c.Caption;
                }

                displayText = displayText.Replace("\\n", "replace").Replace("replace", "\n");
                BorderSide side = BorderSide.All;
                imageBrick = new ImageBrick(side, 1f, Color.Gray, Color.White);
                rect = CreateVerticalHeader(rect, displayText, bmp, c.AppearanceHeader);
                imageBrick.Rect = rect;
                imageBrick.Image = bmp;
            }
            catch (Exception ex)
            {
                displayText = "";
                imageBrick = null;
            }
           
        }
    }
}
