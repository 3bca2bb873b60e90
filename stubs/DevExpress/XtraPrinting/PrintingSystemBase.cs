// Stands in for DevExpress.XtraPrinting.PrintingSystemBase: holds the document that links build and exports it.
using System.Collections.Generic;
using System.IO;
using DevExpress.XtraPrinting.Export.Xls;

namespace DevExpress.XtraPrinting
{
    public partial class PrintingSystemBase
    {
        public PrintingSystemBase()
        {
            Document = new Document();
            Links = new LinkCollection(this);
        }

        public Document Document { get; private set; }
        public LinkCollection Links { get; private set; }
        public List<Page> Pages { get { return Document.Pages; } }

        public void ExportToXls(string filePath) { ExportToXls(filePath, new XlsExportOptions()); }
        public void ExportToXls(string filePath, XlsExportOptions options) { Write(filePath, ExportFormat.Xls, options.SheetName); }
        public void ExportToXlsx(string filePath) { ExportToXlsx(filePath, new XlsxExportOptions()); }
        public void ExportToXlsx(string filePath, XlsxExportOptions options) { Write(filePath, ExportFormat.Xlsx, options.SheetName); }
        public void ExportToPdf(string filePath) { Write(filePath, ExportFormat.Pdf, null); }
        /// <summary>
        /// Ignores options, unlike DevExpress, which applies them to the PDF.
        /// </summary>
        public void ExportToPdf(string filePath, PdfExportOptions options) { Write(filePath, ExportFormat.Pdf, null); }
        public void ExportToRtf(string filePath) { Write(filePath, ExportFormat.Rtf, null); }
        public void ExportToText(string filePath) { Write(filePath, ExportFormat.Text, null); }
        public void ExportToCsv(string filePath) { Write(filePath, ExportFormat.Csv, null); }
        public void ExportToHtml(string filePath) { Write(filePath, ExportFormat.Html, null); }
        public void ExportToMht(string filePath) { Write(filePath, ExportFormat.Mht, null); }
        public void ExportToImage(string filePath) { Write(filePath, ExportFormat.Image, null); }

        private void Write(string filePath, ExportFormat format, string sheetName)
        {
            if (Document.Rows.Count == 0 && Links.Count > 0) Links[Links.Count - 1].CreateDocument();
            using (var stream = File.Create(filePath))
                DocumentWriter.Write(Document.Rows, stream, format, sheetName);
        }

        internal static void ExportComponent(IPrintable component, string filePath, ExportFormat format)
        {
            using (var stream = File.Create(filePath)) ExportComponent(component, stream, format);
        }

        internal static void ExportComponent(IPrintable component, Stream stream, ExportFormat format)
        {
            DocumentWriter.Write(new List<string[]>(component.GetPrintRows()), stream, format, null);
        }
    }
}
