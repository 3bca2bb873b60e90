// Stands in for DevExpress.XtraPrinting.TextExportMode: cells exported as their values or as their shown text.
namespace DevExpress.XtraPrinting
{
    public enum TextExportMode
    {
        Value,
        Text
    }
}
