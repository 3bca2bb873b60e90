// Stands in for DevExpress.XtraPivotGrid.PivotFieldEventArgs: the field an event is about.
using System;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotFieldEventArgs : EventArgs
    {
        public PivotFieldEventArgs(PivotGridField field) { Field = field; }

        public PivotGridField Field { get; private set; }
    }
}
