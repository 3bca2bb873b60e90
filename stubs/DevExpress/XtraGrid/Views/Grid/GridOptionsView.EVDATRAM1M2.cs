// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsView: cell merging of the whole view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsView
    {
        public bool AllowCellMerge { get; set; }
    }
}
