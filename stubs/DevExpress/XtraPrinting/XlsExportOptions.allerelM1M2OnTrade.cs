// Stands in for DevExpress.XtraPrinting.XlsExportOptions: the text export mode (the stand-in writes the shown text).
namespace DevExpress.XtraPrinting
{
    public partial class XlsExportOptions
    {
        public TextExportMode TextExportMode { get; set; }
    }
}
