// Stands in for DevExpress.XtraPrinting.Export.Xls's exporters: writes a document's rows to xls/xlsx through NPOI, to pdf through PDFsharp, as an rtf table, an mht archive, or as plain text, html or an image.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.XtraPrinting.Export.Xls
{
    internal static partial class DocumentWriter
    {
        internal static void Write(List<string[]> rows, Stream stream, ExportFormat format, string sheetName)
        {
            switch (format)
            {
                case ExportFormat.Xls:
                case ExportFormat.Xlsx:
                    IWorkbook book = format == ExportFormat.Xls ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
                    var sheet = book.CreateSheet(string.IsNullOrEmpty(sheetName) ? "Sheet1" : sheetName);
                    for (int r = 0; r < rows.Count; r++)
                    {
                        var row = sheet.CreateRow(r);
                        for (int c = 0; c < rows[r].Length; c++)
                        {
                            var cell = row.CreateCell(c);
                            double number;
                            if (double.TryParse(rows[r][c], NumberStyles.Number, CultureInfo.InvariantCulture, out number)) cell.SetCellValue(number);
                            else cell.SetCellValue(rows[r][c] ?? string.Empty);
                        }
                    }
                    book.Write(stream, true);
                    break;
                case ExportFormat.Html:
                    WriteText(stream, Html(rows));
                    break;
                case ExportFormat.Mht:
                    WriteText(stream, "MIME-Version: 1.0\r\nContent-Type: multipart/related; boundary=\"part\"; type=\"text/html\"\r\n\r\n--part\r\n"
                        + "Content-Type: text/html; charset=\"utf-8\"\r\nContent-Transfer-Encoding: base64\r\nContent-Location: file:///report.htm\r\n\r\n"
                        + Convert.ToBase64String(Encoding.UTF8.GetBytes(Html(rows)), Base64FormattingOptions.InsertLineBreaks) + "\r\n--part--\r\n");
                    break;
                case ExportFormat.Rtf:
                    var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\fs18 ");
                    foreach (var row in rows)
                    {
                        rtf.Append(@"\trowd\trgaph60");
                        for (int c = 1; c <= row.Length; c++) rtf.Append(@"\clbrdrt\brdrs\clbrdrl\brdrs\clbrdrb\brdrs\clbrdrr\brdrs\cellx").Append(c * 1800);
                        rtf.Append(@"\pard\intbl ").Append(string.Concat(row.Select(c => Rtf(c) + @"\cell "))).Append(@"\row ");
                    }
                    WriteText(stream, rtf.Append(@"\pard}").ToString());
                    break;
                case ExportFormat.Pdf:
                    WritePdf(rows, stream);
                    break;
                // Draws the rows as text lines on an 800-pixel-wide PNG, where DevExpress renders
                // the laid-out pages.
                case ExportFormat.Image:
                    var lines = rows.Select(r => string.Join("  ", r)).ToList();
                    using (var bitmap = new Bitmap(800, Math.Max(1, lines.Count) * 16 + 8))
                    using (var g = Graphics.FromImage(bitmap))
                    {
                        g.Clear(Color.White);
                        for (int i = 0; i < lines.Count; i++) g.DrawString(lines[i], SystemFonts.DefaultFont, Brushes.Black, 4, 4 + i * 16);
                        bitmap.Save(stream, ImageFormat.Png);
                    }
                    break;
                default:
                    string separator = format == ExportFormat.Csv ? "," : "\t";
                    // A csv field holding the separator, a quote or a line break is quoted, its quotes doubled (RFC 4180).
                    Func<string, string> field = c => format == ExportFormat.Csv && c != null && c.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0 ? "\"" + c.Replace("\"", "\"\"") + "\"" : c;
                    WriteText(stream, string.Join(Environment.NewLine, rows.Select(r => string.Join(separator, r.Select(field)))));
                    break;
            }
        }

        private static string Html(List<string[]> rows)
        {
            var html = new StringBuilder("<html><body><table>");
            foreach (var row in rows)
                html.Append("<tr>").Append(string.Concat(row.Select(c => "<td>" + WebUtility.HtmlEncode(c) + "</td>"))).Append("</tr>");
            return html.Append("</table></body></html>").ToString();
        }

        /// <summary>A cell's text in RTF: its braces and backslashes escaped, every character past ASCII as \u.</summary>
        private static string Rtf(string text)
        {
            return string.Concat((text ?? string.Empty).Select(ch => ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch > 127 ? @"\u" + (short)ch + "?" : ch.ToString()));
        }

        private static void WriteText(Stream stream, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}
