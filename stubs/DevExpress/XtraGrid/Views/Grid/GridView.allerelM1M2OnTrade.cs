// Stands in for DevExpress.XtraGrid.Views.Grid.GridView: the RowCellStyle event.
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        public event RowCellStyleEventHandler RowCellStyle;

        internal AppearanceObject RaiseRowCellStyle(int rowHandle, GridColumn column)
        {
            if (RowCellStyle == null) return null;
            var e = new RowCellStyleEventArgs(rowHandle, column, GetRowCellValue(rowHandle, column), new AppearanceObject());
            RowCellStyle(this, e);
            return e.Appearance;
        }
    }
}
