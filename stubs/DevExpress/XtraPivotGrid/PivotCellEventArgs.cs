// Stands in for DevExpress.XtraPivotGrid.PivotCellEventArgs: a clicked pivot cell, with its data field and value.
using System;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotCellEventArgs : EventArgs
    {
        public PivotCellEventArgs(PivotGridField dataField, object value) { DataField = dataField; Value = value; }

        public PivotGridField DataField { get; private set; }
        public object Value { get; private set; }
    }
}
