// Stands in for DevExpress.XtraBars.BarButtonItem: a clickable item, shown as a ToolStripButton.
namespace DevExpress.XtraBars
{
    public partial class BarButtonItem : BarItem
    {
    }
}
