// Stands in for DevExpress.XtraPivotGrid.PivotGridCustomSummaryEventArgs: asks for a Custom data field's value of one cell.
using System;
using System.Collections.Generic;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridCustomSummaryEventArgs : EventArgs
    {
        private readonly PivotGridControl pivotGrid;
        private readonly IEnumerable<object> records;

        internal PivotGridCustomSummaryEventArgs(PivotGridControl pivotGrid, PivotGridField dataField, IEnumerable<object> records)
        {
            this.pivotGrid = pivotGrid;
            this.records = records;
            DataField = dataField;
        }

        public PivotGridField DataField { get; private set; }
        public object CustomValue { get; set; }

        public PivotDrillDownDataSource CreateDrillDownDataSource() { return new PivotDrillDownDataSource(pivotGrid, records); }
    }
}
