/*
 * Base grid control for editing a month's plan. Subclasses supply GetPlan and SaveRow. LoadData
 * binds the returned table and sets up the generated columns by their name suffix. SaveChanges
 * sends each Modified row through SaveRow and then accepts all changes. LoadData must run before
 * SaveChanges, because SaveChanges uses the bound table and the date that LoadData stored.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace SyraRix.Reports.M3KaTrade.UserControls
{
    /// <summary>
    /// A month's plan of a DSM's staff (the DSM, its M2 and their M1, in that order) in an editable grid. Ids, levels and
    /// names are read-only; every edited row is saved on its own.
    /// </summary>
    public abstract class PlanTreeBase : XtraUserControl
    {
        internal readonly GridControl gridControl = new GridControl { Dock = DockStyle.Fill };
        private DateTime _reportDate;

        protected PlanTreeBase()
        {
            Controls.Add(gridControl);
        }

        public DataTable Plan
        {
            get { return gridControl.DataSource as DataTable; }
        }

        public bool IsChanged
        {
            // Only Modified rows count; added or deleted rows do not mark the plan as changed.
            get { return Plan != null && Plan.GetChanges(DataRowState.Modified) != null; }
        }

        protected abstract DataTable GetPlan(int dsmId, DateTime date);

        protected abstract void SaveRow(DataRow row, DateTime date);

        public void LoadData(int dsmId, DateTime date)
        {
            _reportDate = date;
            var view = (GridView)gridControl.MainView;
            view.Columns.Clear();
            gridControl.DataSource = GetPlan(dsmId, date);
            foreach (GridColumn column in view.Columns)
            {
                string name = column.FieldName;
                // Columns ending in _ID or _Level are hidden and read-only. Name columns stay
                // visible but read-only and get width 180; all other columns get width 120.
                column.OptionsColumn.AllowEdit = !(name.EndsWith("_ID") || name.EndsWith("_Level") || name.EndsWith("Name"));
                column.Visible = !(name.EndsWith("_ID") || name.EndsWith("_Level"));
                column.Width = name.EndsWith("Name") ? 180 : 120;
            }
            view.RefreshData();
        }

        public void SaveChanges()
        {
            foreach (DataRow row in Plan.Rows)
            {
                if (row.RowState == DataRowState.Modified)
                {
                    SaveRow(row, _reportDate);
                }
            }
            // AcceptChanges resets the row states, so a second save does not resend the same rows
            // and IsChanged turns false.
            Plan.AcceptChanges();
        }
    }
}
