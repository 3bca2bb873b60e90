using System;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// Base for the controls placed in a tab; ParentTab links back to the hosting tab and MainData
    /// is the contract they show, shared by all sub-tabs of one contract.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class CommonBaseControl : XtraUserControl
    {
        #region Properties

        public CommonBaseTab ParentTab { get; set; }

        public CommonBaseExternalData MainData { get; set; }

        #endregion Properties

        #region Constructors

        public CommonBaseControl()
        {
        }

        public CommonBaseControl(CommonBaseTab parentTab)
        {
            ParentTab = parentTab;
        }

        #endregion Constructors

        #region Methods

        /// <summary> Reads the tab's data for MainData's contract </summary>
        public virtual void LoadData()
        {
        }

        /// <summary> Message telling what is wrong on the tab, or null when it may be saved </summary>
        public virtual string ValidateData()
        {
            return null;
        }

        /// <summary> Writes the tab's data for MainData's contract (which exists by now) </summary>
        public virtual void SaveData()
        {
        }

        /// <summary> A grid with one view, docked, read-only unless told otherwise </summary>
        protected static GridControl CreateGrid(Control parent, DockStyle dock, bool editable, out GridView view)
        {
            var grid = new GridControl { Dock = dock };
            view = new GridView(grid);
            view.OptionsBehavior.Editable = editable;
            grid.MainView = view;
            parent.Controls.Add(grid);
            return grid;
        }

        /// <summary>
        /// A captioned grid docked in parent; with addRow it is editable and has buttons that add a
        /// row (filled by addRow) and delete the focused one, beside the optional choice control.
        /// </summary>
        protected static GridControl CreateList(Control parent, string caption, out GridView view, Action<DataRow> addRow = null, Control choice = null)
        {
            var panel = new Panel { Dock = DockStyle.Fill };
            var bar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            bar.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 8, 12, 0) });
            GridControl grid = CreateGrid(panel, DockStyle.Fill, addRow != null, out view);
            if (addRow != null)
            {
                GridView gridView = view;
                var buttonAdd = new SimpleButton { Text = "Добавить", Width = 90 };
                buttonAdd.Click += (s, e) =>
                {
                    var table = grid.DataSource as DataTable;
                    if (table != null)
                    {
                        DataRow row = table.NewRow();
                        addRow(row);
                        table.Rows.Add(row);
                    }
                };
                var buttonDelete = new SimpleButton { Text = "Удалить", Width = 90 };
                buttonDelete.Click += (s, e) =>
                {
                    DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
                    if (row != null)
                    {
                        row.Delete();
                    }
                };
                if (choice != null)
                {
                    bar.Controls.Add(choice);
                }
                bar.Controls.Add(buttonAdd);
                bar.Controls.Add(buttonDelete);
            }
            panel.Controls.Add(bar);
            parent.Controls.Add(panel);
            return grid;
        }

        /// <summary> A copy of the table without its deleted rows, to be sent as XML </summary>
        protected static DataTable Alive(DataTable table)
        {
            DataTable alive = table.Clone();
            foreach (DataRow row in table.Rows)
            {
                if (row.RowState != DataRowState.Deleted)
                {
                    alive.ImportRow(row);
                }
            }
            return alive;
        }

        protected static void BindCombo(ComboBox combo, DataTable table, string valueMember, string displayMember)
        {
            combo.DropDownStyle = ComboBoxStyle.DropDownList;
            combo.DisplayMember = displayMember;
            combo.ValueMember = valueMember;
            combo.DataSource = table;
        }

        protected static string GetTabText(ContractDetailsTabType type)
        {
            switch (type)
            {
                case ContractDetailsTabType.Advert: return Resource.TabAdvert;
                case ContractDetailsTabType.Investments: return Resource.TabInvestment;
                case ContractDetailsTabType.Conditions: return Resource.TabConditions;
                case ContractDetailsTabType.Addresses: return Resource.TabAddresses;
                case ContractDetailsTabType.ControlGroup: return Resource.TabControlGroup;
                default: return Resource.TabInfo;
            }
        }

        #endregion Methods
    }
}
