/*
 * Settings dialog for the M3 report that picks one off-trade M3 from the staff tree, a current
 * date, a data date and whether to add ratings. The working days of the current date's month are
 * read when the form opens and again whenever the current date changes, and are stored for
 * SheetParamsList. setParent must supply the report configuration before SheetParamsList returns
 * anything, and OK closes the form only after validation passes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.ConfigXmlParser.Model;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports.M3FSMReport
{
    /// <summary>
    /// Настройки отчета M3: M3 (DSM) off trade, текущая дата, дата данных и рейтинги 6.3, 6.4
    /// </summary>
    public class M3FSMSettingsForm : XtraForm
    {
        /// <summary>
        /// Filters for the staff-tree query: the channel type sent to spDW_StaffTree and the staff
        /// level of the rows kept in the M3 list.
        /// </summary>
        private const int OffTradeChannel = 2;
        private const int M3Level = 3;

        /// <summary>
        /// Configuration whose tabs get parameters; it is null until setParent is called.
        /// </summary>
        private Report report;
        internal ComboBoxEdit cmbDsm;
        internal DateEdit dateCurrent;
        internal DateEdit dateReport;
        internal CheckEdit chkRatings;
        internal LabelControl lblWorkDays;
        internal SimpleButton btnOk;
        internal SimpleButton btnCancel;

        public M3FSMSettingsForm()
        {
            InitializeComponent();
            FillDsm();
            dateCurrent.DateTime = DateTime.Today;
            // The defaults set the current date to today and the data date to yesterday, which
            // passes the date check.
            dateReport.DateTime = DateTime.Today.AddDays(-1);
            ShowWorkDays();
            dateCurrent.EditValueChanged += (s, e) => ShowWorkDays();
        }

        /// <summary>
        /// ID выбранного M3
        /// </summary>
        public int DsmId
        {
            // Throws if nothing is selected, so it is read only after SettingsError has confirmed
            // a selection.
            get { return (int)((ComboBoxItem)cmbDsm.SelectedItem).Id; }
        }

        public string DsmName
        {
            get { return cmbDsm.Text; }
        }

        /// <summary>
        /// День отчета: его месяц и рабочие дни показываются в заголовке
        /// </summary>
        public DateTime CurrentDate
        {
            get { return dateCurrent.DateTime; }
        }

        /// <summary>
        /// Дата, по которую берутся данные
        /// </summary>
        public DateTime ReportDate
        {
            get { return dateReport.DateTime; }
        }

        /// <summary>
        /// Рабочих дней в месяце текущей даты
        /// </summary>
        public int WorkDays { get; private set; }

        /// <summary>
        /// Номер рабочего дня текущей даты в месяце
        /// </summary>
        public int WorkDay { get; private set; }

        /// <summary>
        /// Ratings are on by default, because the checkbox starts checked.
        /// </summary>
        public bool AddRatings()
        {
            return chkRatings.Checked;
        }

        /// <summary>
        /// Параметры всех вкладок конфигурации отчета
        /// </summary>
        public List<SheetParamCollection> SheetParamsList
        {
            get
            {
                var result = new List<SheetParamCollection>();
                // Returns an empty list when setParent was never called or the configuration has
                // no tabs.
                if (report == null || report.Tabs == null)
                    return result;
                foreach (Tab tab in report.Tabs)
                {
                    var sheet = new SheetParamCollection { TabId = tab.Id, TableDataType = TableType.All, MainHeader = Resource.MainHeader };
                    sheet.Add(new SheetParam { SqlParamName = "@DSM_ID", DisplayParamName = Resource.M3, Value = DsmId, DisplayValue = DsmName });
                    sheet.Add(new SheetParam { SqlParamName = "@ReportDate", DisplayParamName = Resource.ReportDate, Value = ReportDate, DisplayValue = ReportDate.ToShortDateString() });
                    // These two entries have no SqlParamName, unlike the first two; they hold the
                    // values that ShowWorkDays read last.
                    sheet.Add(new SheetParam { DisplayParamName = Resource.WorkDays, Value = WorkDays });
                    sheet.Add(new SheetParam { DisplayParamName = Resource.WorkDay, Value = WorkDay });
                    result.Add(sheet);
                }
                return result;
            }
        }

        public void setParent(Report report)
        {
            this.report = report;
        }

        /// <summary>
        /// Проверяет настройки: текст ошибки или null
        /// </summary>
        internal string SettingsError()
        {
            // No item is preselected and the list has no "All" entry, so the user must choose an
            // M3.
            if (!(cmbDsm.SelectedItem is ComboBoxItem))
                return Resource.ErrorSelectM3;
            // Equal dates are accepted; only a data date later than the current date fails.
            if (ReportDate > CurrentDate)
                return Resource.ErrorReportDate;
            return null;
        }

        private void FillDsm()
        {
            // Only the first result table is read.
            DataTable staff = DataAccessLayer.ExecuteStoredProcedure("spDW_StaffTree", new SqlParameter("@ChanelType_ID", OffTradeChannel)).Tables[0];
            foreach (DataRow row in staff.Rows)
            {
                // Only rows at the M3 level are added; all other rows of the tree are skipped.
                if (Convert.ToInt32(row["StaffLevel_ID"]) == M3Level)
                    cmbDsm.Properties.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row["ID"]), Text = row["Name"].ToString() });
            }
        }

        private void ShowWorkDays()
        {
            // The procedure must return at least one row; both counts are taken from its first
            // row.
            DataTable days = DataAccessLayer.ExecuteStoredProcedure("spDW_OnWorkingDays", new SqlParameter("@Date", CurrentDate)).Tables[0];
            WorkDays = Convert.ToInt32(days.Rows[0]["WorkDays"]);
            WorkDay = Convert.ToInt32(days.Rows[0]["WD"]);
            // Example: WorkDays 21 and WorkDay 5 are shown on one line, each with its caption.
            lblWorkDays.Text = string.Format("{0}: {1}   {2}: {3}", Resource.WorkDays, WorkDays, Resource.WorkDay, WorkDay);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string error = SettingsError();
            if (error != null)
            {
                XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult closes the modal dialog; the caller reads the properties
            // afterwards.
            DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            cmbDsm = new ComboBoxEdit { Left = 130, Top = 12, Width = 260 };
            dateCurrent = new DateEdit { Left = 130, Top = 42, Width = 120 };
            dateReport = new DateEdit { Left = 130, Top = 72, Width = 120 };
            lblWorkDays = new LabelControl { Left = 12, Top = 104 };
            chkRatings = new CheckEdit { Left = 12, Top = 128, Width = 300, Text = Resource.AddRatings, Checked = true };
            btnOk = new SimpleButton { Left = 214, Top = 164, Width = 85, Text = Resource.Ok };
            btnCancel = new SimpleButton { Left = 305, Top = 164, Width = 85, Text = Resource.Cancel, DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;
            Controls.AddRange(new Control[]
            {
                new LabelControl { Left = 12, Top = 15, Text = Resource.M3 }, cmbDsm,
                new LabelControl { Left = 12, Top = 45, Text = Resource.CurrentDate }, dateCurrent,
                new LabelControl { Left = 12, Top = 75, Text = Resource.ReportDate }, dateReport,
                lblWorkDays, chkRatings, btnOk, btnCancel
            });
            Text = Resource.SettingsCaption;
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(402, 200);
        }
    }
}
