// Stands in for DevExpress.XtraGrid.GridColumnSummaryItem: the total summary shown in a column's footer.
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid
{
    public partial class GridColumnSummaryItem : GridSummaryItem
    {
        public GridColumnSummaryItem() { }
        internal GridColumnSummaryItem(GridColumn column) { Column = column; }
        public GridColumn Column { get; private set; }
        public override string FieldName
        {
            get { return string.IsNullOrEmpty(base.FieldName) && Column != null ? Column.FieldName : base.FieldName; }
            set { base.FieldName = value; }
        }
    }
}
