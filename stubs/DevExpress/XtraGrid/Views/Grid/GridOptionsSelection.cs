// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsSelection.
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool EnableAppearanceFocusedRow { get; set; } = true;
    }
}
