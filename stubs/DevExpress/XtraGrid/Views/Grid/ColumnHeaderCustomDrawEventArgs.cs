// Stands in for DevExpress.XtraGrid.Views.Grid.ColumnHeaderCustomDrawEventArgs: a column header being painted.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class ColumnHeaderCustomDrawEventArgs : CustomDrawObjectEventArgs
    {
        public ColumnHeaderCustomDrawEventArgs(GraphicsCache cache, GridColumn column, HeaderObjectInfoArgs info)
            : base(cache, info, column == null ? null : column.AppearanceHeader)
        {
            Column = column;
        }
        public GridColumn Column { get; private set; }
    }
}
