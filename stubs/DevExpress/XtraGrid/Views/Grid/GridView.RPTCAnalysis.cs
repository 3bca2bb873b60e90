// Stands in for DevExpress.XtraGrid.Views.Grid.GridView: its menu options.
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
    }
}
