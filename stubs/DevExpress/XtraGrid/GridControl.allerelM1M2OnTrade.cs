// Stands in for DevExpress.XtraGrid.GridControl: cells take the colours that the view's RowCellStyle handlers set.
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            grid.CellFormatting += Grid_CellFormatting;
        }

        /// <summary>
        /// Applies only RowCellStyle's back and fore colours; DevExpress applies the whole
        /// appearance, font included.
        /// </summary>
        private void Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var view = mainView as GridView;
            if (view == null || e.RowIndex < 0 || e.ColumnIndex >= shownColumns.Count) return;
            var appearance = view.RaiseRowCellStyle(e.RowIndex, shownColumns[e.ColumnIndex]);
            if (appearance == null) return;
            if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
            if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
        }
    }
}
