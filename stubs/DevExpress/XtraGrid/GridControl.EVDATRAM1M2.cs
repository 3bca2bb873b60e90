// Stands in for DevExpress.XtraGrid.GridControl: merged cells show their text once, in the first row of the merged run.
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        private bool mergeHooked;

        internal void HookCellMerge()
        {
            if (mergeHooked) return;
            mergeHooked = true;
            grid.CellFormatting += (s, e) =>
            {
                var view = mainView as GridView;
                if (view != null && e.RowIndex > 0 && e.ColumnIndex < shownColumns.Count && view.IsCellMerged(e.RowIndex - 1, e.RowIndex, shownColumns[e.ColumnIndex]))
                    e.Value = string.Empty;
            };
        }
    }
}
