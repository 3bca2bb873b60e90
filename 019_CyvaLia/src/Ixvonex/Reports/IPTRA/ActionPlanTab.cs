/*
 * Shows the equipment action plan for one period in a read-only grid and lets the user edit the
 * focused row through four lookups and a button, then writes the edits back. UpdateSheet loads the
 * plan from the first sheet's settings and keeps the date and settings that SaveChanges and the
 * refresh handler reuse. SetAction changes only the in-memory table, which marks rows Modified.
 * SaveChanges sends one update per modified row, accepts the changes and rebuilds the parent's
 * analysis tabs. The parent's Save, Refresh and menu events act on this tab only while it is the
 * selected page.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.Common;

namespace Ixvonex.Reports.IPTRA
{
    /// <summary>
    /// The action plan of the period: per piece of equipment the action, reallocation outlet, responsible M2
    /// and status, set on the focused row and saved with the report's Save button.
    /// </summary>
    public class ActionPlanTab : XtraTabPage, IPrint
    {
        /// <summary>
        /// Report control that hosts this page; its tab control, events and UpdateSheets are used
        /// to show the tab and to rebuild the analysis.
        /// </summary>
        private readonly BaseReportUserControl _parent;
        /// <summary>
        /// Plan table bound to the grid; it is null until UpdateSheet runs, and SetAction and
        /// SaveChanges both check for that.
        /// </summary>
        private DataTable _plan;
        /// <summary>
        /// Settings of the last load, kept so that Refresh and the rebuild after saving run the
        /// same query.
        /// </summary>
        private List<SheetParamCollection> _sheetParams;
        private DateTime _date;
        internal GridControl grid;
        internal GridView view;
        internal LookUpEdit lkAction;
        internal LookUpEdit lkPOC;
        internal LookUpEdit lkResponsible;
        internal LookUpEdit lkStatus;
        internal SimpleButton btnSet;
        private PanelControl panel;

        public ActionPlanTab(BaseReportUserControl parent, int reportId)
        {
            _parent = parent;
            InitializeComponent();
            lkAction.Properties.DataSource = DataProvider.ActionListLookUp;
            lkStatus.Properties.DataSource = DataProvider.StatusListLookUp;
            lkPOC.Properties.DataSource = DataProvider.ReallocationPOCTable;
            lkResponsible.Properties.DataSource = DataProvider.M2ListLookUp(reportId);
            // Each handler checks that the selected page is this one before acting.
            parent.SaveClick += Parent_SaveClick;
            // The OR-assignment keeps the Save button visible when another handler has already
            // asked for it.
            parent.MenuButtonsRendering += (s, e) => e.ShowSaveBtn |= e.SelectedPage == this;
            parent.RefreshClick += Parent_RefreshClick;
        }

        /// <summary>
        /// Decides whether the plan can be edited at all (None) and whether status can be set
        /// (Manager only); it is read again on every load.
        /// </summary>
        public AccessLevel Access { get; private set; }

        public DataTable Plan
        {
            get { return _plan; }
        }

        /// <summary>
        /// Loads the plan for the settings of the first sheet and shows the tab
        /// </summary>
        public void UpdateSheet(List<SheetParamCollection> sheetParams)
        {
            _sheetParams = sheetParams;
            SheetParamCollection settings = sheetParams[0];
            // First throws if the settings have no @Date parameter, and the cast expects its value
            // to be a DateTime.
            _date = (DateTime)settings.First(p => p.SqlParamName == "@Date").Value;
            // Only settings with a SQL name become query parameters, and a null value is sent as
            // DBNull.
            _plan = DataProvider.GetActionPlanTable(settings.Where(p => !string.IsNullOrEmpty(p.SqlParamName))
                .Select(p => new SqlParameter(p.SqlParamName, p.Value ?? DBNull.Value)).ToList());
            // Clearing the columns lets the grid create them again from the new table, so the
            // captions below find their columns; the table must contain all four name columns.
            view.Columns.Clear();
            grid.DataSource = _plan;
            view.Columns["ActionName"].Caption = "Действие";
            view.Columns["ReallocationOLName"].Caption = "ТТ для перемещения";
            view.Columns["ResponsibleName"].Caption = "Ответственный M2";
            view.Columns["StatusName"].Caption = "Статус";
            // Hides every id column, such as Action_ID and Status_ID, so only the readable names
            // stay visible.
            foreach (var column in view.Columns.Cast<DevExpress.XtraGrid.Columns.GridColumn>().Where(c => c.FieldName.EndsWith("_ID")))
                column.Visible = false;

            Access = DataProvider.GetAccessLevel(_date);
            panel.Enabled = Access != AccessLevel.None;
            lkStatus.Enabled = Access == AccessLevel.Manager;
            // The page is added only once, so UpdateSheet can run again on refresh without
            // duplicating the tab.
            if (!_parent.TabControl.TabPages.Contains(this))
                _parent.TabControl.TabPages.Add(this);
        }

        /// <summary>
        /// Sets the chosen action on the focused row: error text or null
        /// </summary>
        internal string SetAction()
        {
            // The checks run in a fixed order and return the first failure's text, so nothing on
            // the row changes when any check fails.
            if (Access == AccessLevel.None)
                return "Нет прав на изменение плана за этот период.";
            // Finds the focused row by primary key, using the value of the table's first column;
            // Rows.Find needs the table to have a primary key.
            DataRow row = _plan == null ? null : _plan.Rows.Find(view.GetRowCellValue(view.FocusedRowHandle, _plan.Columns[0].ColumnName));
            if (row == null)
                return "Не выбрано оборудование.";
            if (lkAction.EditValue == null)
                return "Выберите действие.";
            // NeedPOC is read from the row of the chosen action in the lookup's data source.
            bool needPOC = Convert.ToBoolean(lkAction.GetColumnValue("NeedPOC"));
            if (needPOC && lkPOC.EditValue == null)
                return "Выберите ТТ для перемещения.";

            row["Action_ID"] = lkAction.EditValue;
            row["ActionName"] = lkAction.Text;
            // An action without NeedPOC clears any earlier reallocation outlet, so the saved
            // record does not keep an old outlet.
            row["ReallocationOL_ID"] = needPOC ? lkPOC.EditValue : DBNull.Value;
            row["ReallocationOLName"] = needPOC ? lkPOC.Text : (object)DBNull.Value;
            // An empty responsible or status lookup leaves the row's current value in place
            // instead of clearing it.
            if (lkResponsible.EditValue != null)
            {
                row["Responsible_ID"] = lkResponsible.EditValue;
                row["ResponsibleName"] = lkResponsible.Text;
            }
            if (Access == AccessLevel.Manager && lkStatus.EditValue != null)
            {
                row["Status_ID"] = lkStatus.EditValue;
                row["StatusName"] = lkStatus.Text;
            }
            view.RefreshData();
            return null;
        }

        /// <summary>
        /// Writes the changed rows of the plan
        /// </summary>
        internal void SaveChanges()
        {
            // Only rows in the Modified state are written. GetChanges returns null when there are
            // none, so an unchanged plan saves nothing and the tabs are not rebuilt.
            DataTable changes = _plan == null ? null : _plan.GetChanges(DataRowState.Modified);
            if (changes == null)
                return;
            foreach (DataRow row in changes.Rows)
            {
                DataProvider.UpdateActionPlanRecord(new List<SqlParameter>
                {
                    new SqlParameter("@POS_ID", row["POS_ID"]),
                    new SqlParameter("@Date", _date),
                    new SqlParameter("@Action_ID", row["Action_ID"]),
                    new SqlParameter("@Status_ID", row["Status_ID"]),
                    new SqlParameter("@ReallocationOL_ID", row["ReallocationOL_ID"]),
                    new SqlParameter("@Responsible_ID", row["Responsible_ID"])
                });
            }
            // This line is reached only when every update has succeeded. If one throws, the rows
            // stay Modified and the next Save sends all of them again, including rows already
            // written.
            _plan.AcceptChanges();
            // The analysis counts the plan's actions: its tabs are built again from the same settings.
            foreach (BaseTab sheet in _parent.TabControl.TabPages.OfType<BaseTab>().ToList())
            {
                _parent.TabControl.TabPages.Remove(sheet);
                sheet.Dispose();
            }
            // The tabs are rebuilt from the stored settings, so the analysis matches the period
            // and filters of the plan.
            _parent.UpdateSheets(_sheetParams);
        }

        private void Parent_RefreshClick(object sender, XtraTabPage selectedPage)
        {
            // Reloading replaces the table, so edits made with SetAction and not yet saved are
            // discarded.
            if (selectedPage == this && _sheetParams != null)
                UpdateSheet(_sheetParams);
        }

        private void Parent_SaveClick(object sender, XtraTabPage selectedPage)
        {
            if (selectedPage != this)
                return;
            try
            {
                // If SaveChanges fails, the success message is skipped and only the exception text
                // is shown.
                SaveChanges();
                XtraMessageBox.Show("Данные сохранены.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
        }

        private void btnSet_Click(object sender, EventArgs e)
        {
            string error = SetAction();
            if (error != null)
                XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public CompositeLink PrepareCompositeLink()
        {
            // Exports only the grid, not the edit panel, as an Xls link titled with the page
            // caption.
            return TabOperationHelper.PrepareCompositeLink(ExportToType.Xls, Text, new List<IPrintable> { grid }, true);
        }

        private static LookUpEdit CreateLookUp(int left, string display, string value)
        {
            // All lookups share one row and one width; the callers place them 176 pixels apart.
            var lookUp = new LookUpEdit { Left = left, Top = 24, Width = 170 };
            lookUp.Properties.DisplayMember = display;
            lookUp.Properties.ValueMember = value;
            return lookUp;
        }

        private void InitializeComponent()
        {
            Text = "План действий";
            grid = new GridControl { Dock = DockStyle.Fill };
            view = new GridView(grid);
            view.OptionsBehavior.Editable = false;
            grid.MainView = view;
            lkAction = CreateLookUp(8, "ActionName", "Action_ID");
            lkPOC = CreateLookUp(184, "OLName", "OL_ID");
            lkResponsible = CreateLookUp(360, "Supervisor_name", "Supervisor_ID");
            lkStatus = CreateLookUp(536, "StatusName", "Status_ID");
            btnSet = new SimpleButton { Text = "Установить", Left = 712, Top = 22, Width = 100 };
            btnSet.Click += btnSet_Click;
            panel = new PanelControl { Dock = DockStyle.Top, Height = 54 };
            panel.Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Действие", Left = 8, Top = 6 }, lkAction,
                new LabelControl { Text = "ТТ для перемещения", Left = 184, Top = 6 }, lkPOC,
                new LabelControl { Text = "Ответственный M2", Left = 360, Top = 6 }, lkResponsible,
                new LabelControl { Text = "Статус", Left = 536, Top = 6 }, lkStatus,
                btnSet
            });
            Controls.Add(grid);
            Controls.Add(panel);
        }
    }
}
