// Stands in for DevExpress.XtraGrid.Views.Layout.LayoutView: a card-like view of the same rows.
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Layout
{
    public partial class LayoutView : ColumnView
    {
    }
}
