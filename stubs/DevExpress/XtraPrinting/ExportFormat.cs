// Stands in for the export formats of DevExpress.XtraPrinting.PrintingSystemBase's ExportTo* methods.
namespace DevExpress.XtraPrinting
{
    internal enum ExportFormat { Xls, Xlsx, Csv, Text, Html, Image, Pdf, Rtf, Mht }
}
