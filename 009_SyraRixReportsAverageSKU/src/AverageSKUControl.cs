/*
 * Builds the average SKU report screen. A top bar holds dates, level, channel and the two actions,
 * tabs hold the staff, package and product pickers, and a grid shows the result. The filters
 * cascade: changing level or channel reloads the staff tree, and checking packages reloads the
 * product list from their product ids. The report button validates with CheckSettings, then passes
 * the dates, the lowest level and the checked staff and product ids as comma-joined strings to
 * GetReport. The update button refreshes the data, then the displayed data time.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using Ixvonex.Reports.DataAccess;
using SyraRix.Reports.EquipmentAccounting;

namespace SyraRix.Reports.AverageSKU
{
    /// <summary>
    /// The average SKU report: period, personnel level and channel, personnel, packages and products on
    /// the left, the report in the grid; the time of the data and their update on top.
    /// </summary>
    public class AverageSKUControl : XtraUserControl
    {
        internal DateTimePicker dateFrom;
        internal DateTimePicker dateTo;
        internal ComboBox cmbLevel;
        internal ComboBox cmbChannel;
        internal CheckBox chkMinShipment;
        internal CheckTree tPersonnel;
        internal CheckedListBox lstPackages;
        internal CheckedListBox lstProducts;
        internal Button btnReport;
        internal Button btnUpdate;
        internal Label lblUpdateTime;
        internal GridControl gridControl;
        private GridView gridView;

        public AverageSKUControl()
        {
            InitializeComponent();

            // Staff can be chosen down to the level below the user's own.
            UserLevel userLevel = DataAccessProvider.GetUserLevel();
            // Unknown is never offered. When the user's own level is Unknown, every other level is
            // listed; otherwise only levels comparing below it are listed.
            foreach (UserLevel level in Enum.GetValues(typeof(UserLevel)))
            {
                if (level != UserLevel.Unknown && (userLevel == UserLevel.Unknown || level < userLevel))
                    cmbLevel.Items.Add(level);
            }
            // The first listed level is selected, so LowestLevel has a value before LoadPersonnel
            // runs.
            cmbLevel.SelectedIndex = 0;

            cmbChannel.DisplayMember = "ChanelType";
            cmbChannel.ValueMember = "ChanelType_id";
            cmbChannel.DataSource = DataAccessLayer.ExecuteStoredProcedure("spDW_ChannelList").Tables[0];

            lstPackages.DisplayMember = "PackageName";
            lstPackages.DataSource = DataAccessProvider.GetPackages();
            lstProducts.DisplayMember = "ProductName";

            LoadPersonnel();
            ShowUpdateTime();

            // Handlers are attached only after the first loads, so binding and selecting above
            // don't trigger extra reloads.
            cmbLevel.SelectedIndexChanged += (s, e) => LoadPersonnel();
            cmbChannel.SelectedIndexChanged += (s, e) => LoadPersonnel();
            // ItemCheck fires before the check state changes, so the new state is passed in
            // explicitly.
            lstPackages.ItemCheck += (s, e) => LoadProducts(e.Index, e.NewValue == CheckState.Checked);
        }

        internal UserLevel LowestLevel
        {
            get { return (UserLevel)cmbLevel.SelectedItem; }
        }

        internal void LoadPersonnel()
        {
            // When SelectedValue isn't an int, for example with nothing selected, channel 0 is
            // sent.
            int channel = cmbChannel.SelectedValue is int ? (int)cmbChannel.SelectedValue : 0;
            tPersonnel.Bind(DataAccessProvider.GetPersonnel((int)LowestLevel, channel, null), "StaffName");
        }

        /// <summary>
        /// The products of the checked packages, the package at index being checked or unchecked now.
        /// </summary>
        private void LoadProducts(int index, bool isChecked)
        {
            // During ItemCheck, CheckedIndices still holds the old state, so the changing index is
            // removed and added back only when it is being checked. Example: with 0 and 2 checked,
            // unchecking 2 gives [0], and checking 1 gives [0, 2, 1].
            var packages = lstPackages.CheckedIndices.Cast<int>().Where(i => i != index).ToList();
            if (isChecked)
                packages.Add(index);
            // Each package row carries its own comma list of product ids, and these are joined
            // into one comma list.
            string productIds = String.Join(",", packages.Select(i => ((DataRowView)lstPackages.Items[i])["ProductIdList"].ToString()));
            // With no package checked, the product list is emptied without a query.
            lstProducts.DataSource = String.IsNullOrEmpty(productIds) ? null : DataAccessProvider.GetProducts(productIds);
            // The display member is set again after each rebind.
            lstProducts.DisplayMember = "ProductName";
        }

        private void ShowUpdateTime()
        {
            DataTable update = DataAccessProvider.GetUpdateData(DateTime.Now);
            // When a row comes back, its first value is shown after the prefix; a null or empty
            // table gives the unknown-time text.
            lblUpdateTime.Text = update != null && update.Rows.Count > 0
                ? "Данные на " + update.Rows[0][DataAccessProvider.SP_GET_UPDATE_TIME_FLD_PREF_VALUE]
                : "Время обновления данных неизвестно";
        }

        /// <summary>
        /// What is missing for the report, or null when it can be built.
        /// </summary>
        internal string CheckSettings()
        {
            // Only dates are compared, so the same day with a later start time still passes.
            if (dateFrom.Value.Date > dateTo.Value.Date)
                return "Дата начала периода позже даты окончания";
            if (tPersonnel.GetCheckedIds(null).Count == 0)
                return "Выберите персонал";
            if (lstProducts.CheckedItems.Count == 0)
                return "Выберите продукты";
            return null;
        }

        internal void btnReport_Click(object sender, EventArgs e)
        {
            string error = CheckSettings();
            if (error != null)
            {
                XtraMessageBox.Show(error, DataAccessProvider.ReportCaption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            List<int> personnel = tPersonnel.GetCheckedIds(null);
            // Checked product ids become one string; for example, rows with ids 5 and 8 give
            // "5,8".
            string productIds = String.Join(",", lstProducts.CheckedItems.Cast<DataRowView>().Select(r => r["ProductID"].ToString()));
            // Time of day is dropped from both dates, and the staff ids are joined the same comma
            // way.
            gridControl.DataSource = DataAccessProvider.GetReport(dateFrom.Value.Date, dateTo.Value.Date, LowestLevel,
                String.Join(",", personnel), chkMinShipment.Checked, productIds);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // The label is refreshed after the update, so it shows the new data time.
            DataAccessProvider.UpdateData();
            ShowUpdateTime();
        }

        private void InitializeComponent()
        {
            Size = new System.Drawing.Size(1000, 600);
            var top = new Panel { Dock = DockStyle.Top, Height = 40 };
            dateFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Left = 10, Top = 10, Width = 110, Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1) };
            dateTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Left = 125, Top = 10, Width = 110 };
            cmbLevel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 245, Top = 10, Width = 60 };
            cmbChannel = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Left = 310, Top = 10, Width = 110 };
            chkMinShipment = new CheckBox { Text = "Мин. отгрузка", Left = 430, Top = 10, Width = 120 };
            btnReport = new Button { Text = "Отчет", Left = 555, Top = 8, Width = 80 };
            btnUpdate = new Button { Text = "Обновить данные", Left = 645, Top = 8, Width = 130 };
            lblUpdateTime = new Label { Left = 785, Top = 12, Width = 300 };
            btnReport.Click += btnReport_Click;
            btnUpdate.Click += btnUpdate_Click;
            top.Controls.AddRange(new Control[] { dateFrom, dateTo, cmbLevel, cmbChannel, chkMinShipment, btnReport, btnUpdate, lblUpdateTime });

            tPersonnel = new CheckTree();
            lstPackages = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            lstProducts = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
            var tabs = new XtraTabControl { Dock = DockStyle.Left, Width = 320 };
            AddPage(tabs, "Персонал", tPersonnel);
            AddPage(tabs, "Упаковки", lstPackages);
            AddPage(tabs, "Продукты", lstProducts);

            gridControl = new GridControl { Dock = DockStyle.Fill };
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            Controls.Add(gridControl);
            Controls.Add(tabs);
            Controls.Add(top);
        }

        /// <summary>
        /// Each call adds a new page at the end, so tabs appear in call order: staff, packages,
        /// products.
        /// </summary>
        private static void AddPage(XtraTabControl tabs, string caption, Control content)
        {
            var page = new XtraTabPage { Text = caption };
            page.Controls.Add(content);
            tabs.TabPages.Add(page);
        }
    }
}
