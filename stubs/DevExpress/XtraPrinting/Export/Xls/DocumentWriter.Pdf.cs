// Stands in for DevExpress.XtraPrinting's PDF export: the rows as a table on landscape A4 pages, through PDFsharp in DejaVu Sans (Debian's fonts-dejavu-core), which has Cyrillic.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace DevExpress.XtraPrinting.Export.Xls
{
    internal static partial class DocumentWriter
    {
        private const double Margin = 30, FontSize = 8;

        /// <summary>Each column as wide as its widest text; a table wider than the page is scaled down to its width.</summary>
        private static void WritePdf(List<string[]> rows, Stream stream)
        {
            if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new DejaVuFontResolver();
            var document = new PdfDocument();
            var measure = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);
            var font = new XFont("DejaVu Sans", FontSize);
            var widths = new double[rows.Count == 0 ? 0 : rows.Max(r => r.Length)];
            foreach (var row in rows)
                for (int c = 0; c < row.Length; c++) widths[c] = Math.Max(widths[c], measure.MeasureString(row[c] ?? string.Empty, font).Width + 4);
            double pageWidth = XUnit.FromMillimeter(297).Point, pageHeight = XUnit.FromMillimeter(210).Point;
            double scale = Math.Min(1, (pageWidth - 2 * Margin) / Math.Max(1, widths.Sum()));
            font = new XFont("DejaVu Sans", FontSize * scale);
            double rowHeight = FontSize * scale * 1.6, y = pageHeight;
            XGraphics g = null;
            foreach (var row in rows)
            {
                if (y + rowHeight > pageHeight - Margin)
                {
                    g?.Dispose();
                    // Every page is landscape A4, whatever the link's PaperKind or Landscape,
                    // unlike DevExpress, which uses the page settings.
                    g = XGraphics.FromPdfPage(document.AddPage(new PdfPage { Size = PageSize.A4, Orientation = PageOrientation.Landscape }));
                    y = Margin;
                }
                double x = Margin;
                for (int c = 0; c < row.Length; c++)
                {
                    g.DrawRectangle(XPens.Gray, x, y, widths[c] * scale, rowHeight);
                    g.DrawString(row[c] ?? string.Empty, font, XBrushes.Black, new XRect(x + 2 * scale, y, widths[c] * scale, rowHeight), XStringFormats.CenterLeft);
                    x += widths[c] * scale;
                }
                y += rowHeight;
            }
            g?.Dispose();
            if (document.PageCount == 0) document.AddPage();
            document.Save(stream, false);
        }

        private class DejaVuFontResolver : IFontResolver
        {
            public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic) { return new FontResolverInfo("DejaVuSans"); }

            public byte[] GetFont(string faceName) { return File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"); }
        }
    }
}
