// Stands in for DevExpress.XtraGrid.Views.Grid.RowCellStyleEventArgs: the appearance a handler may set for one data cell.
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class RowCellStyleEventArgs : DevExpress.XtraGrid.Views.Base.CustomRowCellEventArgs
    {
        public RowCellStyleEventArgs(int rowHandle, GridColumn column, object cellValue, AppearanceObject appearance)
            : base(rowHandle, column, cellValue)
        {
            Appearance = appearance;
        }
        public AppearanceObject Appearance { get; private set; }
    }
}
