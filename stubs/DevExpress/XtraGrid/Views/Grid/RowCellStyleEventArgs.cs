// Stands in for DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs: the appearance a handler may set for one data cell.
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class RowCellStyleEventArgs : System.EventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, AppearanceObject appearance)
        {
            RowHandle = rowHandle; Column = column; Appearance = appearance;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public AppearanceObject Appearance { get; private set; }
    }
}
