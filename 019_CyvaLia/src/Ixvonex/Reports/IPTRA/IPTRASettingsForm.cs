/*
 * Dialog that collects the report date, an optional channel type, an optional equipment class and
 * a required staff member, then turns them into one parameter collection per configured tab. The
 * staff list is reloaded whenever the channel changes, so the channel narrows the staff who can be
 * picked. ListSheetParams is filled only when OK passes validation.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ConfigXmlParser.Model;

namespace Ixvonex.Reports.IPTRA
{
    /// <summary>
    /// Report settings: period date, channel type, equipment class and the staff member whose equipment is shown.
    /// </summary>
    public class IPTRASettingsForm : XtraForm
    {
        /// <summary>
        /// Report configuration whose tabs each get their own copy of the settings.
        /// </summary>
        private readonly Report _report;
        internal DateEdit dateReport;
        internal LookUpEdit lkChannel;
        internal LookUpEdit lkEquipmentClass;
        internal LookUpEdit lkStaff;
        internal SimpleButton btnOk;
        private SimpleButton btnCancel;

        public IPTRASettingsForm(Report report)
        {
            InitializeComponent();
            _report = report;
            dateReport.DateTime = DateTime.Today;
            lkChannel.Properties.DataSource = DataProvider.ChannelTypeList;
            lkEquipmentClass.Properties.DataSource = DataProvider.EquipmentClassList;
            LoadStaff();
            // Subscribed after the first load, so the staff list follows every later channel
            // change.
            lkChannel.SelectedIndexChanged += (s, e) => LoadStaff();
        }

        public List<SheetParamCollection> ListSheetParams { get; private set; }

        /// <summary>
        /// Staff of the chosen channel type (all staff for "all channels")
        /// </summary>
        private void LoadStaff()
        {
            object channel = lkChannel.EditValue;
            // With no channel, null is passed instead of parameters, which asks for staff of all
            // channels. DBNull can be compared by reference because DBNull.Value is its only
            // instance.
            lkStaff.Properties.DataSource = DataProvider.GetStaffTree(channel == null || channel == DBNull.Value
                ? null : new[] { new SqlParameter("@ChanelType_ID", channel) });
        }

        /// <summary>
        /// Checks the choice: error text or null
        /// </summary>
        internal string SettingsError()
        {
            // Channel and equipment class may stay empty; only the staff member is required.
            if (lkStaff.EditValue == null)
                return "Не выбран сотрудник.";
            return null;
        }

        private SheetParamCollection CreateSettings(Tab tab)
        {
            // Every tab gets the same parameters with TableType.All; only the tab id and header
            // differ.
            var settings = new SheetParamCollection { TabId = tab.Id, TableDataType = TableType.All, MainHeader = tab.Header };
            settings.Add(new SheetParam { SqlParamName = "@Date", DisplayParamName = "Дата", Value = dateReport.DateTime, DisplayValue = dateReport.DateTime.ToShortDateString() });
            // An empty choice is sent as DBNull and shown as "all".
            settings.Add(new SheetParam { SqlParamName = "@ChanelType_ID", DisplayParamName = "Канал", Value = lkChannel.EditValue ?? DBNull.Value, DisplayValue = lkChannel.EditValue == null ? "Все каналы" : lkChannel.Text });
            settings.Add(new SheetParam { SqlParamName = "@EquipmentClass_ID", DisplayParamName = "Класс оборудования", Value = lkEquipmentClass.EditValue ?? DBNull.Value, DisplayValue = lkEquipmentClass.EditValue == null ? "Все" : lkEquipmentClass.Text });
            settings.Add(new SheetParam { SqlParamName = "@Staff_ID", DisplayParamName = "Сотрудник", Value = lkStaff.EditValue, DisplayValue = lkStaff.Text });
            return settings;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string error = SettingsError();
            if (error != null)
            {
                XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // A new list is made on each accepted click, so a repeated OK never appends to an old
            // result.
            ListSheetParams = new List<SheetParamCollection>();
            foreach (Tab tab in _report.Tabs)
                ListSheetParams.Add(CreateSettings(tab));
            // Setting DialogResult closes the modal dialog with OK.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            dateReport = new DateEdit { Left = 160, Top = 12, Width = 120 };
            lkChannel = new LookUpEdit { Left = 160, Top = 42, Width = 240 };
            lkChannel.Properties.DisplayMember = "ChanelType";
            lkChannel.Properties.ValueMember = "ChanelType_id";
            lkEquipmentClass = new LookUpEdit { Left = 160, Top = 72, Width = 240 };
            lkEquipmentClass.Properties.DisplayMember = "EquipmentClassName";
            lkEquipmentClass.Properties.ValueMember = "EquipmentClass_ID";
            lkStaff = new LookUpEdit { Left = 160, Top = 102, Width = 240 };
            lkStaff.Properties.DisplayMember = "Name";
            lkStaff.Properties.ValueMember = "ID";
            btnOk = new SimpleButton { Text = "OK", Left = 244, Top = 140, Width = 75 };
            btnCancel = new SimpleButton { Text = "Отмена", Left = 325, Top = 140, Width = 75, DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;
            Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Дата", Left = 12, Top = 15 }, dateReport,
                new LabelControl { Text = "Канал", Left = 12, Top = 45 }, lkChannel,
                new LabelControl { Text = "Класс оборудования", Left = 12, Top = 75 }, lkEquipmentClass,
                new LabelControl { Text = "Сотрудник", Left = 12, Top = 105 }, lkStaff,
                btnOk, btnCancel
            });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(415, 178);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Параметры отчета";
        }
    }
}
