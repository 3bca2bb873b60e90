// Stands in for DevExpress.XtraGrid.Views.Grid.RowAllowEventArgs: lets a handler forbid an action on a row.
using System;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class RowAllowEventArgs : EventArgs
    {
        public RowAllowEventArgs(int rowHandle, bool allow) { RowHandle = rowHandle; Allow = allow; }
        public int RowHandle { get; private set; }
        public bool Allow { get; set; }
    }
}
