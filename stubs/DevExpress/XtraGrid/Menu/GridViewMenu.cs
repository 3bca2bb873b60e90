// Stands in for DevExpress.XtraGrid.Menu.GridViewMenu: only gives the namespace that part 024 imports; nothing calls it.
namespace DevExpress.XtraGrid.Menu
{
    public partial class GridViewMenu
    {
    }
}
