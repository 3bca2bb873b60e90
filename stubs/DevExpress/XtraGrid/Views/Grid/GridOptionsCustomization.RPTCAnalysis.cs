// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsCustomization: whether the user may filter (kept, not enforced).
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;
    }
}
