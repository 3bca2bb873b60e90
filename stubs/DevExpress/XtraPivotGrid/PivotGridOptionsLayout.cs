// Stands in for DevExpress.XtraPivotGrid.PivotGridOptionsLayout: what a saved pivot layout stores.
using DevExpress.XtraGrid;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridOptionsLayout : OptionsLayoutGrid
    {
    }
}
