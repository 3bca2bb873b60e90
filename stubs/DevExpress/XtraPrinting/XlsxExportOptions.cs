// Stands in for DevExpress.XtraPrinting.XlsxExportOptions.
namespace DevExpress.XtraPrinting
{
    public partial class XlsxExportOptions
    {
        public string SheetName { get; set; }
    }
}
