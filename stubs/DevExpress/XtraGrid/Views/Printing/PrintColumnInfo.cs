// Stands in for DevExpress.XtraGrid.Views.Printing.PrintColumnInfo: where a column prints.
using System.Drawing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Printing
{
    public partial class PrintColumnInfo
    {
        public GridColumn Column { get; set; }
        public Rectangle Bounds { get; set; }
        public int RowIndex { get; set; }
        public int RowCount { get; set; } = 1;
    }
}
