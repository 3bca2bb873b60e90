// Stands in for DevExpress.XtraGrid.Views.Base.CustomRowCellEventArgs: a data cell (row handle, column, value) that an event is about.
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class CustomRowCellEventArgs : System.EventArgs
    {
        public CustomRowCellEventArgs(int rowHandle, GridColumn column, object cellValue)
        {
            RowHandle = rowHandle; Column = column; CellValue = cellValue;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public object CellValue { get; private set; }
    }
}
