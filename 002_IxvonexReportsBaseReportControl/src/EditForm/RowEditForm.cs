/*
 * Shows one row in a grid bound to a private one-row copy of its table, and copies the edited
 * values back into the original row only when Save is clicked.
 */
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Ixvonex.Reports.BaseReportControl.EditForm
{
    /// <summary>
    /// Edits the fields of one row of a report table.
    /// </summary>
    public class RowEditForm : XtraForm
    {
        public RowEditForm(DataRow row)
        {
            Width = 500;
            Height = 400;
            // Clone copies the columns but no rows, so ImportRow gives a copy whose edits don't
            // touch the source table.
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = row.Table.Clone() };
            var edited = (DataTable)grid.DataSource;
            edited.ImportRow(row);
            var ok = new Button { Text = Resource.Save, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            ok.Click += (s, e) =>
            {
                // EndEdit commits a cell still being edited; without it the last change would be
                // missing from the copied ItemArray.
                grid.EndEdit();
                row.ItemArray = edited.Rows[0].ItemArray;
            };
            Controls.Add(grid);
            Controls.Add(ok);
        }
    }
}
