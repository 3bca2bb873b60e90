// Stands in for DevExpress.XtraPivotGrid.PivotDrillDownDataSource: the source rows behind one pivot cell.
using System.Collections.Generic;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotDrillDownDataSource
    {
        private readonly List<PivotDrillDownDataRow> rows = new List<PivotDrillDownDataRow>();

        internal PivotDrillDownDataSource(PivotGridControl pivotGrid, IEnumerable<object> records)
        {
            foreach (var record in records) rows.Add(new PivotDrillDownDataRow(pivotGrid, record));
        }

        public int RowCount { get { return rows.Count; } }
        public PivotDrillDownDataRow this[int index] { get { return rows[index]; } }
    }
}
