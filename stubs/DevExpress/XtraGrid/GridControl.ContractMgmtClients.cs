// Stands in for DevExpress.XtraGrid.GridControl: rows take the colours of the view's format conditions that they fit.
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        private bool formatConditionsShown;

        internal void ShowFormatConditions()
        {
            if (formatConditionsShown) return;
            formatConditionsShown = true;
            grid.CellFormatting += (s, e) =>
            {
                var appearance = e.RowIndex < 0 ? null : (mainView as GridView)?.GetFormatConditionAppearance(e.RowIndex);
                if (appearance == null) return;
                if (!appearance.BackColor.IsEmpty) e.CellStyle.BackColor = appearance.BackColor;
                if (!appearance.ForeColor.IsEmpty) e.CellStyle.ForeColor = appearance.ForeColor;
            };
        }
    }
}
