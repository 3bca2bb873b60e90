// Stands in for DevExpress.XtraPrinting.PdfExportOptions.
namespace DevExpress.XtraPrinting
{
    public partial class PdfExportOptions
    {
        public bool Compressed { get; set; }
    }
}
