// Stands in for DevExpress.XtraGrid.Views.Grid.FooterCellCustomDrawEventArgs: a footer (summary) cell being painted.
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class FooterCellCustomDrawEventArgs : CustomDrawObjectEventArgs
    {
        public FooterCellCustomDrawEventArgs(GraphicsCache cache, int rowHandle, GridColumn column, HeaderObjectInfoArgs info)
            : base(cache, info, column == null ? null : column.AppearanceCell)
        {
            RowHandle = rowHandle; Column = column;
        }
        public int RowHandle { get; private set; }
        public GridColumn Column { get; private set; }
        public new HeaderObjectInfoArgs Info { get { return (HeaderObjectInfoArgs)base.Info; } }
    }
}
