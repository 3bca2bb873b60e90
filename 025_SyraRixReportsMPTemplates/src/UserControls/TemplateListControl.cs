/*
 * Binds DataProvider.ContractTemplateList to a read-only grid and offers buttons to open the
 * focused template, create a new one and delete the focused one. LoadData must run before the grid
 * shows anything; it also hides the Action_ID column and enables creating and deleting only when
 * CanEdit passes. Opening and creating both go through AllerelUIControl.Bruc.OpenTemplate, and
 * creating passes id 0. Deleting asks for confirmation and reloads the list only when the database
 * reports affected rows.
 */
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CyvaLia;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MPTemplates.UserControls
{
    /// <summary>
    /// The template list with the buttons that open, create and delete templates; creating and
    /// deleting need write access.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class TemplateListControl : XtraUserControl
    {
        private GridControl gridControl;
        internal GridView gridView;
        internal SimpleButton buttonOpen;
        internal SimpleButton buttonNew;
        internal SimpleButton buttonDelete;

        public TemplateListControl()
        {
            InitializeComponent();
        }

        public DataTable Templates
        {
            // Null until LoadData has bound a DataTable, because the as cast yields null for any
            // other data source.
            get { return gridControl.DataSource as DataTable; }
        }

        public void LoadData()
        {
            gridControl.DataSource = DataProvider.ContractTemplateList;
            // The grid generates its columns from the bound table, so the column is looked up
            // first rather than assumed.
            if (gridView.Columns["Action_ID"] != null)
            {
                gridView.Columns["Action_ID"].Visible = false;
            }
            // Creating and deleting are re-evaluated on every reload; opening stays enabled
            // regardless of access.
            bool canEdit = CanEdit(AllerelUIControl.Bruc.ExternalData);
            buttonNew.Enabled = canEdit;
            buttonDelete.Enabled = canEdit;
        }

        /// <summary> Templates may be changed with read/write or approve access only </summary>
        internal static bool CanEdit(CommonBaseExternalData data)
        {
            return data.CheckAccessLevel(AccessLevelType.ReadWrite) || data.CheckAccessLevel(AccessLevelType.Approve);
        }

        internal DataRow FocusedRow
        {
            // With no focused data row, for example in an empty list, GetDataRow gives null, so
            // callers must check.
            get { return gridView.GetDataRow(gridView.FocusedRowHandle); }
        }

        internal TemplateDetailsControl OpenFocused()
        {
            DataRow row = FocusedRow;
            // Nothing is opened when no row is focused; otherwise the template id and name are
            // read from the row.
            return row == null ? null : AllerelUIControl.Bruc.OpenTemplate(ConvertEx.ToInt(row["Action_ID"]), ConvertEx.ToString(row["Action_Name"]));
        }

        /// <summary> Deletes the template; false when the database refused </summary>
        internal bool DeleteTemplate(int templateId)
        {
            // Zero or fewer affected rows is treated as a refusal, and the list is left as it was.
            if (DataProvider.DeleteTemplateDetails(templateId) <= 0)
            {
                return false;
            }
            LoadData();
            return true;
        }

        private void DeleteFocused()
        {
            DataRow row = FocusedRow;
            // Nothing happens without a focused row or when the user answers No; the result of
            // DeleteTemplate is not checked here.
            if (row != null && XtraMessageBox.Show("Удалить шаблон \"" + row["Action_Name"] + "\"?", Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                DeleteTemplate(ConvertEx.ToInt(row["Action_ID"]));
            }
        }

        /// <summary>
        /// The Fill grid is added before the Top panel, so the panel docks first and the grid takes
        /// the remaining space.
        /// </summary>
        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34, Padding = new Padding(2) };
            buttonOpen = new SimpleButton { Text = "Открыть", Width = 100 };
            buttonOpen.Click += (s, e) => OpenFocused();
            buttonNew = new SimpleButton { Text = "Новый шаблон", Width = 110 };
            buttonNew.Click += (s, e) => AllerelUIControl.Bruc.OpenTemplate(0, "Новый шаблон");
            buttonDelete = new SimpleButton { Text = "Удалить", Width = 100 };
            buttonDelete.Click += (s, e) => DeleteFocused();
            panel.Controls.AddRange(new Control[] { buttonOpen, buttonNew, buttonDelete });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            gridControl.DoubleClick += (s, e) => OpenFocused();
            Controls.Add(gridControl);
            Controls.Add(panel);
            Size = new Size(900, 500);
        }
    }
}
