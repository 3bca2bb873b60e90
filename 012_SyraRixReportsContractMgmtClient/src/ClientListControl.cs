/*
 * Lists the clients, filters them in memory and highlights those whose contracts end in a chosen
 * period. Setting ClientList binds the channel combo and the access-dependent buttons once, then
 * every filter change rebuilds a DataView over the same table from FilterString. ApplyHighlighting
 * stores the chosen dates in the parent tab's preferences, which client cards opened afterwards by
 * OpenDetails receive. The cards live as extra pages in the report's tab control, capped at
 * MaxDetailsTabs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.Utility;
using SyraRix.Reports.ContractMgmtClients.Utility;

namespace SyraRix.Reports.ContractMgmtClients
{
    /// <summary>
    /// The client list with its filters (channel, text), the highlighting of clients whose contracts
    /// end in the chosen period, and the buttons that open a client's card or a new one.
    /// </summary>
    public class ClientListControl : CommonBaseControl
    {
        /// <summary> Open client cards allowed besides the list </summary>
        internal const int MaxDetailsTabs = 10;

        /// <summary>
        /// The unfiltered table; the grid is only ever bound to DataViews over it, or to nothing.
        /// </summary>
        private DataTable clientList;
        private GridControl gridControl;
        internal GridView gridView;
        internal ComboBox comboChannel;
        internal TextBox textSearch;
        internal DateTimePicker dateFrom;
        internal DateTimePicker dateTo;
        private SimpleButton buttonOpen;
        private SimpleButton buttonNew;
        private SimpleButton buttonHighlight;

        public ClientListControl(ClientListTab parentTab)
            : base(parentTab)
        {
            InitializeComponent();
        }

        public GridControl GridControl
        {
            get { return gridControl; }
        }

        /// <summary> The whole list; the grid shows the rows that pass the filters </summary>
        public DataTable ClientList
        {
            get { return clientList; }
            set
            {
                clientList = value;
                // The combo has no data source until the first list arrives, so the channels and
                // the SelectedIndexChanged handler are set up exactly once.
                if (comboChannel.DataSource == null)
                {
                    LoadFilters();
                }
                ApplyFilter();
            }
        }

        internal string FilterString
        {
            get
            {
                // The always-true start lets each condition be appended with AND; with no filters
                // the view shows every row.
                string filter = "1 = 1";
                // A channel selection that converts to zero or less adds no channel condition.
                if (ConvertEx.ToInt(comboChannel.SelectedValue) > 0)
                {
                    filter += string.Format(" AND CHANNEL_ID = {0}", ConvertEx.ToInt(comboChannel.SelectedValue));
                }
                // Escapes the text for the DataView filter syntax: a quote is doubled and [, % and
                // * are bracketed to match literally. Brackets go first so those added for % and *
                // are not escaped again; for example a%b'c becomes a[%]b''c.
                string text = textSearch.Text.Trim().Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]");
                if (text.Length > 0)
                {
                    filter += string.Format(" AND (LEGAL_NAME LIKE '%{0}%' OR EDRPOU LIKE '%{0}%' OR CITY LIKE '%{0}%')", text);
                }
                return filter;
            }
        }

        private void LoadFilters()
        {
            // The access levels are copied to MainData before the checks below read them.
            MainData.AccessLevel = DataProvider.AccessLevel;
            MainData.UserLevel = DataProvider.UserLevel;
            buttonOpen.Text = MainData.CheckAccessLevel(AccessLevelType.ReadWrite) ? Resource.ButtonEdit : Resource.ButtonView;
            buttonNew.Enabled = MainData.CheckAccessLevel(AccessLevelType.ReadWrite);

            // Without a channel list from DataProvider a table with the same two columns is used,
            // so the combo still offers the all-channels row inserted at the top.
            DataTable channels = DataProvider.ChannelsList ?? new DataTable { Columns = { { "ChanelType_id", typeof(int) }, { "ChanelType", typeof(string) } } };
            DataRow all = channels.NewRow();
            all["ChanelType_id"] = (int)ChannelType.All;
            all["ChanelType"] = Resource.AllChannels;
            channels.Rows.InsertAt(all, 0);
            comboChannel.DisplayMember = "ChanelType";
            comboChannel.ValueMember = "ChanelType_id";
            comboChannel.DataSource = channels;
            comboChannel.SelectedIndexChanged += (s, e) => ApplyFilter();
        }

        internal void ApplyFilter()
        {
            // A fresh view per call applies the current filter. Columns are checked for null
            // because they exist only when the bound data has those fields.
            gridControl.DataSource = clientList == null ? null : new DataView(clientList) { RowFilter = FilterString };
            foreach (string hidden in new[] { "ID", "CHANNEL_ID" })
            {
                if (gridView.Columns[hidden] != null)
                {
                    gridView.Columns[hidden].Visible = false;
                }
            }
            if (gridView.Columns["CONTRACT_VALID_TILL"] != null)
            {
                gridView.Columns["CONTRACT_VALID_TILL"].Caption = Resource.FieldContractValidTillCaption;
            }
        }

        /// <summary> Highlights the clients whose contracts in force end within the period; a period ending before it starts is refused </summary>
        internal bool ApplyHighlighting()
        {
            // Only the dates count, so a one-day period is accepted; on refusal the previous
            // highlighting stays untouched.
            if (dateFrom.Value.Date > dateTo.Value.Date)
            {
                XtraMessageBox.Show(Resource.DatePeriodError, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }

            // Creates the preferences when the tab has none, so cards opened afterwards receive
            // this period.
            UserPreferences preferences = ParentTab.Preferences ?? (ParentTab.Preferences = new UserPreferences());
            preferences.DateFrom = dateFrom.Value.Date;
            preferences.DateTo = dateTo.Value.Date;

            var condition = new StyleFormatCondition
            {
                Condition = FormatConditionEnum.Expression,
                ApplyToRow = true,
                Expression = HighlightingExpression.BuildDateRangeHighlightExpression(preferences.DateFrom, preferences.DateTo, "CONTRACT_VALID_TILL", "[CONTRACTS_COUNT] > 0")
            };
            condition.Appearance.BackColor = Color.LightSalmon;
            // Clearing before adding keeps a single highlighting rule; Refresh repaints the rows
            // with it.
            gridView.FormatConditions.Clear();
            gridView.FormatConditions.Add(condition);
            gridControl.Refresh();
            return true;
        }

        /// <summary> Opens the focused client's card, or selects it when it is open already </summary>
        internal void OpenFocusedClient()
        {
            // Does nothing when no row is focused, for example when the filtered list is empty.
            DataRow row = gridView.GetDataRow(gridView.FocusedRowHandle);
            if (row != null)
            {
                OpenDetails(ConvertEx.ToInt(row["ID"]), Convert.ToString(row["LEGAL_NAME"]));
            }
        }

        /// <summary> Opens the card of a client (id 0: a new one) in its own tab </summary>
        internal ClientDetailsControl OpenDetails(int clientId, string caption)
        {
            // The clientId > 0 test means new cards (id 0) never match, so each request for a new
            // client opens another tab.
            CommonBaseTab open = DetailsTabs.FirstOrDefault(t => clientId > 0 && ((ClientDetailsControl)t.UserControl).ClientId == clientId);
            if (open != null)
            {
                ParentTab.Bruc.TabControl.SelectedTabPage = open;
                return (ClientDetailsControl)open.UserControl;
            }
            // The limit counts only card tabs, so the list's own page is not among the ten.
            if (DetailsTabs.Count() >= MaxDetailsTabs)
            {
                XtraMessageBox.Show(Resource.TabMaxCount, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }

            // The card gets the list's preferences when they exist, so its history highlights the
            // same period; otherwise it gets a new UserPreferences of its own.
            var tab = new CommonBaseTab { Bruc = ParentTab.Bruc, Preferences = ParentTab.Preferences ?? new UserPreferences() };
            var details = new ClientDetailsControl(tab, clientId);
            // The tab is initialized and added to the tab control before the data loads, and it is
            // selected only after the card's state is updated.
            tab.Init(ParentTab.Bruc, details, caption);
            ParentTab.Bruc.TabControl.TabPages.Add(tab);
            details.LoadData();
            details.UpdateControlVisualState();
            ParentTab.Bruc.TabControl.SelectedTabPage = tab;
            return details;
        }

        /// <summary> The client card tabs among the report's pages </summary>
        private IEnumerable<CommonBaseTab> DetailsTabs
        {
            // Any page whose UserControl is a ClientDetailsControl counts, whichever control
            // opened it.
            get { return ParentTab.Bruc.TabControl.TabPages.OfType<CommonBaseTab>().Where(t => t.UserControl is ClientDetailsControl); }
        }

        /// <summary>
        /// The grid is added before the panel: WinForms docks the last-added control first, so the
        /// top panel takes its height and the grid fills the rest. The highlighting period starts
        /// as today through three months ahead.
        /// </summary>
        private void InitializeComponent()
        {
            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, Padding = new Padding(4) };
            comboChannel = new ComboBox { Width = 130, DropDownStyle = ComboBoxStyle.DropDownList };
            textSearch = new TextBox { Width = 160 };
            textSearch.TextChanged += (s, e) => ApplyFilter();
            buttonOpen = new SimpleButton { Text = Resource.ButtonView, Width = 110 };
            buttonOpen.Click += (s, e) => OpenFocusedClient();
            buttonNew = new SimpleButton { Text = Resource.NewDetailsTabName, Width = 110 };
            buttonNew.Click += (s, e) => OpenDetails(0, Resource.NewDetailsTabName);
            dateFrom = new DateTimePicker { Width = 110, Format = DateTimePickerFormat.Short, Value = DateTime.Today };
            dateTo = new DateTimePicker { Width = 110, Format = DateTimePickerFormat.Short, Value = DateTime.Today.AddMonths(3) };
            buttonHighlight = new SimpleButton { Text = "Выделить", Width = 90 };
            buttonHighlight.Click += (s, e) => ApplyHighlighting();

            panel.Controls.AddRange(new Control[] { Caption("Канал"), comboChannel, Caption("Поиск"), textSearch, buttonOpen, buttonNew });
            panel.SetFlowBreak(buttonNew, true);
            panel.Controls.AddRange(new Control[] { Caption(Resource.FieldContractValidTillCaption + ": с"), dateFrom, Caption("по"), dateTo, buttonHighlight });

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridView.OptionsBehavior.Editable = false;
            gridControl.MainView = gridView;
            gridControl.DoubleClick += (s, e) => OpenFocusedClient();
            Controls.Add(gridControl);
            Controls.Add(panel);
            Size = new Size(900, 500);
        }

        /// <summary>
        /// An auto-sized label with a top margin of 6, placed in the flow panel beside the editor
        /// it names.
        /// </summary>
        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(6, 6, 2, 0) };
        }
    }
}
