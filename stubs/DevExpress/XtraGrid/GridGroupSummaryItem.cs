// Stands in for DevExpress.XtraGrid.GridGroupSummaryItem: a summary computed per group row.
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    public partial class GridGroupSummaryItem : GridSummaryItem
    {
        public GridColumn ShowInGroupColumnFooter { get; set; }
    }
}
