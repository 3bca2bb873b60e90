// Stands in for DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitInfo: only its namespace is used (a using directive of part 028).
namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    public partial class GridHitInfo
    {
    }
}
