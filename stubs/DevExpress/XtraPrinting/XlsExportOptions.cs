// Stands in for DevExpress.XtraPrinting.XlsExportOptions.
namespace DevExpress.XtraPrinting
{
    public partial class XlsExportOptions
    {
        public string SheetName { get; set; }
    }
}
