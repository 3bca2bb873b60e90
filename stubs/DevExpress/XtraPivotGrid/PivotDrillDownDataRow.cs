// Stands in for DevExpress.XtraPivotGrid.PivotDrillDownDataRow: one source row of a pivot cell; DBNull reads as null.
namespace DevExpress.XtraPivotGrid
{
    public partial class PivotDrillDownDataRow
    {
        private readonly PivotGridControl pivotGrid;
        private readonly object record;

        internal PivotDrillDownDataRow(PivotGridControl pivotGrid, object record) { this.pivotGrid = pivotGrid; this.record = record; }

        public object this[PivotGridField field] { get { return pivotGrid.GetValue(record, field); } }
        public object this[string fieldName] { get { return pivotGrid.GetValue(record, pivotGrid.Fields[fieldName]); } }
    }
}
