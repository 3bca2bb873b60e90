// Stands in for DevExpress.XtraGrid.Views.Grid.GridView: the CellMerge event of merged cells.
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView
    {
        private CellMergeEventHandler cellMerge;

        public event CellMergeEventHandler CellMerge
        {
            add { cellMerge += value; GridControl?.HookCellMerge(); }
            remove { cellMerge -= value; }
        }

        /// <summary>Cells merge where the view or the column allows it: as the handler decides, else when their values are equal.</summary>
        internal bool IsCellMerged(int rowHandle1, int rowHandle2, GridColumn column)
        {
            if (column.OptionsColumn.AllowMerge == DefaultBoolean.False || (!OptionsView.AllowCellMerge && column.OptionsColumn.AllowMerge != DefaultBoolean.True))
                return false;
            var e = new CellMergeEventArgs(rowHandle1, rowHandle2, column, GetRowCellValue(rowHandle1, column), GetRowCellValue(rowHandle2, column));
            cellMerge?.Invoke(this, e);
            return e.Handled ? e.Merge : Equals(e.CellValue1, e.CellValue2);
        }
    }
}
