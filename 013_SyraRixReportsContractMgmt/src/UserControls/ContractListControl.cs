/*
 * Shows the contract list in a read-only grid and lets the user filter it, and open, create or
 * delete contracts. Setting ContractList stores the whole table, binds the filter combos on the
 * first assignment, then ApplyFilter wraps the table in a DataView whose RowFilter comes from
 * FilterString. The status and channel combos and the search box call ApplyFilter when they
 * change, so the grid is refiltered in place without reading the data again. Opening or creating a
 * contract fills a CommonBaseExternalData and hands it to ParentTab.LoadDetailsTab; a delete goes
 * through DataProvider and then reloads the list tab.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.ContractMgmt.UserControls
{
    /// <summary>
    /// The contract list with its filters (status, channel, text), and the buttons that open, create
    /// and delete contracts.
    /// </summary>
    public class ContractListControl : CommonBaseControl
    {
        /// <summary>
        /// The unfiltered table; the grid only ever shows a DataView over it, so filtering never
        /// drops rows from it.
        /// </summary>
        private DataTable contractList;
        private GridControl gridControl;
        internal GridView gridView;
        internal ComboBox comboStatus;
        internal ComboBox comboChannel;
        internal TextBox textSearch;
        internal ComboBox comboClient;
        internal DateTimePicker dateSignPlanned;
        internal NumericUpDown numTerm;
        private SimpleButton buttonOpen;
        private SimpleButton buttonNew;
        private SimpleButton buttonDelete;

        /// <summary>
        /// The base constructor sets ParentTab, which the open, new and delete actions use.
        /// </summary>
        public ContractListControl(ContractListTab parentTab)
            : base(parentTab)
        {
            InitializeComponent();
        }

        public GridControl GridControl
        {
            get { return gridControl; }
        }

        /// <summary> The whole list; the grid shows the rows that pass the filters </summary>
        public DataTable ContractList
        {
            get { return contractList; }
            set
            {
                contractList = value;
                // The status combo has no data source until the first assignment, so the combos
                // are bound and their change handlers attached only once, however often the list
                // is reloaded.
                if (comboStatus.DataSource == null)
                {
                    LoadFilters();
                }
                ApplyFilter();
            }
        }

        /// <summary> Row filter built from the filter editors; empty when nothing is chosen </summary>
        internal string FilterString
        {
            get
            {
                // "1 = 1" passes every row and lets each chosen filter be appended with " AND
                // ..."; with nothing chosen it stays as it is.
                string filter = "1 = 1";
                // Id 0 is the "all" row added by AddAllRow, so it adds no clause; for example,
                // status 3 gives "1 = 1 AND STATUS_ID = 3".
                if (ConvertEx.ToInt(comboStatus.SelectedValue) > 0)
                {
                    filter += string.Format(" AND STATUS_ID = {0}", ConvertEx.ToInt(comboStatus.SelectedValue));
                }
                if (ConvertEx.ToInt(comboChannel.SelectedValue) > 0)
                {
                    filter += string.Format(" AND CHANNEL_ID = {0}", ConvertEx.ToInt(comboChannel.SelectedValue));
                }
                if (!string.IsNullOrEmpty(textSearch.Text.Trim()))
                {
                    // Quotes are doubled for the string literal, and [, % and * are wrapped in
                    // brackets so the LIKE pattern matches them literally instead of as wildcards.
                    string text = textSearch.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
                    filter += string.Format(" AND (CONTRACT_NUM LIKE '%{0}%' OR CLIENT_NAME LIKE '%{0}%')", text);
                }
                return filter;
            }
        }

        private void LoadFilters()
        {
            // A null list is replaced by an empty table, so the combo still gets its "all" row.
            var statuses = DataProvider.ContractStatusList ?? new DataTable();
            AddAllRow(statuses, "ID", "NAME");
            BindCombo(comboStatus, statuses, "ID", "NAME");

            var channels = DataProvider.ChannelList ?? new DataTable();
            AddAllRow(channels, "ChanelType_id", "ChanelType");
            BindCombo(comboChannel, channels, "ChanelType_id", "ChanelType");

            BindCombo(comboClient, DataProvider.ClientList, "ID", "NAME");

            // Handlers are attached after binding, so the bind itself does not refilter; the
            // caller runs ApplyFilter afterwards.
            comboStatus.SelectedIndexChanged += (s, e) => ApplyFilter();
            comboChannel.SelectedIndexChanged += (s, e) => ApplyFilter();
        }

        /// <summary> Makes the "all" row (id 0) the first item, replacing a row without id </summary>
        private static void AddAllRow(DataTable table, string idField, string nameField)
        {
            // An empty table has no columns, so both are created before the "all" row can be
            // filled.
            if (!table.Columns.Contains(idField))
            {
                table.Columns.Add(idField, typeof(int));
                table.Columns.Add(nameField, typeof(string));
            }
            // Rows with no id are removed so that the only id-less choice is the one with id 0.
            foreach (DataRow row in table.Select(idField + " IS NULL"))
            {
                table.Rows.Remove(row);
            }
            DataRow all = table.NewRow();
            all[idField] = 0;
            all[nameField] = "(все)";
            table.Rows.InsertAt(all, 0);
        }

        internal void ApplyFilter()
        {
            if (contractList == null)
            {
                gridControl.DataSource = null;
                return;
            }

            // Each call builds a fresh DataView, so the grid always reflects the current filter
            // editors.
            gridControl.DataSource = new DataView(contractList) { RowFilter = FilterString };
            gridView.BeginUpdate();
            // The id columns are hidden; they are kept in the data because opening a contract
            // reads them from the focused row.
            SetCaption("ID", null);
            SetCaption("CLIENT_ID", null);
            SetCaption("CHANNEL_ID", null);
            SetCaption("STATUS_ID", null);
            SetCaption("CONTRACT_NUM", Resource.ContractNum);
            SetCaption("CLIENT_NAME", Resource.LegalClientName);
            SetCaption("CHANNEL", Resource.ContractChannel);
            SetCaption("STATUS", Resource.ContractStatus);
            SetCaption("PLANNED_SIGN_DATE", Resource.ContractDateSigned);
            SetCaption("CONTRACT_LENGTH", Resource.ContractTerm);
            SetCaption("CONTRACT_SUM", Resource.ContractSum);
            SetCaption("RESPONSIBLE", Resource.ContractCurrentResponsible);
            SetCaption("CREATED", Resource.ContractDateCreated);
            gridView.EndUpdate();
        }

        /// <summary> Sets a column's caption; a null caption hides the column </summary>
        private void SetCaption(string fieldName, string caption)
        {
            var column = gridView.Columns[fieldName];
            // Columns absent from the data source are skipped, so a list without some field still
            // shows.
            if (column == null)
            {
                return;
            }
            // A hidden column still gets its field name as caption.
            column.Caption = caption ?? fieldName;
            column.Visible = caption != null;
        }

        /// <summary> Opens the focused contract in its own tab (or selects the tab already open) </summary>
        internal void OpenFocusedContract()
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row == null)
            {
                return;
            }

            var data = new CommonBaseExternalData
            {
                ContractId = ConvertEx.ToInt(row["ID"]),
                ClientId = ConvertEx.ToInt(row["CLIENT_ID"]),
                Channel = (ChannelType)ConvertEx.ToInt(row["CHANNEL_ID"]),
                DateSignPlanned = ConvertEx.ToDateTime(row["PLANNED_SIGN_DATE"]),
                ContractTerm = ConvertEx.ToInt(row["CONTRACT_LENGTH"])
            };
            // The tab is titled with the contract number and the client name; true is passed here
            // and false for a new contract.
            ParentTab.LoadDetailsTab(true, string.Format("{0} {1}", row["CONTRACT_NUM"], row["CLIENT_NAME"]), data);
        }

        /// <summary> Opens an unsaved contract of the chosen client and channel; it is created when first saved </summary>
        internal void NewContract()
        {
            if (comboClient.SelectedValue == null)
            {
                XtraMessageBox.Show(string.Format(Resource.TheFieldIsEmpty, Resource.LegalClientName), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Id 0 (the "all" row) or no choice counts as no channel, since a contract needs one
            // concrete channel.
            if (ConvertEx.ToInt(comboChannel.SelectedValue) <= 0)
            {
                XtraMessageBox.Show(string.Format(Resource.TheFieldIsEmpty, Resource.ContractChannel), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // ContractId is left at 0, which marks the contract as not yet saved.
            var data = new CommonBaseExternalData
            {
                ClientId = ConvertEx.ToInt(comboClient.SelectedValue),
                Channel = (ChannelType)ConvertEx.ToInt(comboChannel.SelectedValue),
                DateSignPlanned = dateSignPlanned.Value.Date,
                ContractTerm = (int)numTerm.Value
            };
            ParentTab.LoadDetailsTab(false, Resource.NewDetailsTabName, data);
        }

        internal void DeleteFocusedContract()
        {
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row == null)
            {
                return;
            }

            if (XtraMessageBox.Show(Resource.ConfirmContractDelete, Resource.ContractDeleting, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }

            // A result of zero or less is taken as failure and leaves the list untouched.
            if (DataProvider.DeleteContract(ConvertEx.ToInt(row["ID"])) <= 0)
            {
                XtraMessageBox.Show(Resource.SaveError, Resource.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // On success the list tab reloads so the deleted row disappears.
            ParentTab.UpdateContractListTab();
        }

        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            comboStatus = new ComboBox { Width = 130 };
            comboChannel = new ComboBox { Width = 110 };
            textSearch = new TextBox { Width = 150 };
            textSearch.TextChanged += (s, e) => ApplyFilter();
            buttonOpen = new SimpleButton { Text = Resource.ButtonView, Width = 100 };
            buttonOpen.Click += (s, e) => OpenFocusedContract();
            buttonDelete = new SimpleButton { Text = Resource.ContractDeleting, Width = 90 };
            buttonDelete.Click += (s, e) => DeleteFocusedContract();
            comboClient = new ComboBox { Width = 200 };
            dateSignPlanned = new DateTimePicker { Width = 110, Format = DateTimePickerFormat.Short };
            numTerm = new NumericUpDown { Width = 50, Minimum = 1, Maximum = 60, Value = 12 };
            buttonNew = new SimpleButton { Text = Resource.NewDetailsTabName, Width = 130 };
            buttonNew.Click += (s, e) => NewContract();

            panel.Controls.AddRange(new Control[] {
                Caption(Resource.ContractStatus), comboStatus, Caption(Resource.ContractChannel), comboChannel,
                Caption("Поиск"), textSearch, buttonOpen, buttonDelete });
            panel.SetFlowBreak(buttonDelete, true);
            panel.Controls.AddRange(new Control[] {
                Caption(Resource.LegalClientName), comboClient, Caption(Resource.ContractDateSigned), dateSignPlanned,
                Caption(Resource.ContractTerm), numTerm, buttonNew });

            gridControl = CreateGrid(this, DockStyle.Fill, false, out gridView);
            Controls.Add(panel);
            gridControl.BringToFront();
            Size = new Size(900, 500);
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(6, 6, 2, 0) };
        }
    }
}
