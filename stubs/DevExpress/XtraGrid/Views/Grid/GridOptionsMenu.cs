// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsMenu (kept, no menus are shown).
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsMenu
    {
        public bool EnableFooterMenu { get; set; } = true;
    }
}
