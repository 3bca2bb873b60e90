// Stands in for DevExpress.XtraPrinting.PrintingSystem.
namespace DevExpress.XtraPrinting
{
    public partial class PrintingSystem : PrintingSystemBase
    {
    }
}
