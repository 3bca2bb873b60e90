/*
 * Collects the period, a supervisor (M2) and one merchandiser (M1) or all of them, and turns these
 * into parameters for each M1 daily sheet and the M2 sheet. The constructor fills the M2 list and
 * selects its first entry, which through SelectedIndexChanged fills the M1 list and the info
 * label. SetParent must then be called so the M1 daily tabs come from the report configuration;
 * without it only the M2 sheet is built. OK accepts only when SettingsError, which checks locally
 * and then asks the server, returns null. Recalculate recomputes the data for the end date and
 * refreshes the label.
 */
namespace SyraRix.EVDATRA.KaTradeM1M2Daily
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Windows.Forms;
    using CyvaLia;
    using DevExpress.XtraEditors;
    using Ixvonex.Reports.Common;
    using Ixvonex.Reports.BaseReportControl;
    using Ixvonex.Reports.ConfigXmlParser.Model;
    using SyraRix.EVDATRA.KaTradeM1M2Daily.DataAccess;
    using SyraRix.EVDATRA.KaTradeM1M2Daily.Properties;

    /// <summary>
    /// Report settings: the period, the supervisor (M2) and one or all of the supervisor's merchandisers (M1).
    /// </summary>
    public class SettingsForm : XtraForm
    {
        /// <summary>
        /// M2 tab id.
        /// </summary>
        private static readonly Guid M2TabId = new Guid("96B6E8B3-0002-4000-8000-000000000002");

        /// <summary>
        /// The report control.
        /// </summary>
        private AllerelUIControl parent;

        internal DateEdit dateFrom;
        internal DateEdit dateTo;
        internal ComboBoxEdit cmbM2;
        internal ComboBoxEdit cmbM1;
        internal LabelControl lblInfo;
        internal SimpleButton btnOk;
        internal SimpleButton btnCancel;
        internal SimpleButton btnRecalc;

        /// <summary>
        /// Initializes a new instance of the SettingsForm class.
        /// </summary>
        public SettingsForm()
        {
            this.InitializeComponent();
            // Starts empty so SheetParamsList works before SetParent.
            this.M1DaTabs = new List<Guid>();
            this.cmbM2.Properties.Items.Clear();
            foreach (DataRow row in DataAccessProvider.AllM2.Rows)
            {
                this.cmbM2.Properties.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row["ID"]), Text = row["Name"].ToString() });
            }

            // With no supervisors nothing is selected, FillM1 never runs, and SettingsError
            // returns NoData.
            if (this.cmbM2.Properties.Items.Count > 0)
            {
                // The handler from InitializeComponent is already attached, so this selection
                // fills M1 and the info label at once.
                this.cmbM2.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Gets the M1 daily tabs of the report.
        /// </summary>
        public List<Guid> M1DaTabs { get; private set; }

        /// <summary>
        /// Gets the sheets' parameters: the M1 daily tabs and the M2 tab.
        /// </summary>
        public List<SheetParamCollection> SheetParamsList
        {
            get
            {
                // The hard cast assumes a supervisor is selected, which SettingsError guarantees
                // before OK.
                var supervisor = (ComboBoxItem)this.cmbM2.SelectedItem;
                var merch = this.cmbM1.SelectedItem as ComboBoxItem;
                var result = new List<SheetParamCollection>();
                // One sheet per M1 daily tab, then the M2 sheet last; two matching tabs give three
                // sheets.
                foreach (Guid tabId in this.M1DaTabs.Concat(new[] { M2TabId }))
                {
                    var sheet = new SheetParamCollection
                    {
                        TabId = tabId,
                        TableDataType = TableType.All,
                        MainHeader = string.Format("{0}. {1}: {2}", tabId == M2TabId ? Resources.MainHeader_M2 : Resources.MainHeader_M1, Resources.Distributor, DataAccessProvider.GetDistributorName((int)supervisor.Id))
                    };
                    sheet.Add(new SheetParam { SqlParamName = "@DateFrom", DisplayParamName = Resources.From, Value = this.dateFrom.DateTime, DisplayValue = this.dateFrom.DateTime.ToShortDateString() });
                    sheet.Add(new SheetParam { SqlParamName = "@DateTo", DisplayParamName = Resources.Date, Value = this.dateTo.DateTime, DisplayValue = this.dateTo.DateTime.ToShortDateString() });
                    sheet.Add(new SheetParam { SqlParamName = "@SPV_ID", DisplayParamName = "M2", Value = supervisor.Id, DisplayValue = supervisor.Text });
                    // The All entry has a null Id, and no selection gives null through the as
                    // cast; both send DBNull, which lets the query cover every merchandiser.
                    sheet.Add(new SheetParam { SqlParamName = "@M1_ID", DisplayParamName = "M1", Value = merch == null || merch.Id == null ? DBNull.Value : merch.Id, DisplayValue = this.cmbM1.Text });
                    result.Add(sheet);
                }

                return result;
            }
        }

        /// <summary>
        /// Keeps the report control and takes the M1 daily tabs from its configuration.
        /// </summary>
        /// <param name="parent">The report control.</param>
        public void SetParent(AllerelUIControl parent)
        {
            this.parent = parent;
            // Every entry equals Constants.M1DaTabId, and the list holds one entry per matching
            // tab.
            this.M1DaTabs = this.parent.Report.Tabs.Where(t => t.Id == Constants.M1DaTabId).Select(t => t.Id).ToList();
        }

        /// <summary>
        /// Checks the settings, then asks the server whether the report may run now.
        /// </summary>
        /// <returns>The error text or the server's refusal, or null.</returns>
        internal string SettingsError()
        {
            // The local checks come first, so the server is asked only about settings that are
            // otherwise valid.
            if (this.dateFrom.DateTime > this.dateTo.DateTime)
            {
                return Resources.Error_Date;
            }

            if (this.cmbM2.SelectedItem == null)
            {
                return Resources.NoData;
            }

            try
            {
                // The server's answer is returned as is; null means the report may run.
                return DataAccessProvider.IsExecutionAllowed();
            }
            catch (SqlException e)
            {
                // Reached when the data layer gives the refusal unwrapped.
                return e.Errors[0].Message;
            }
        }

        /// <summary>
        /// Recalculates the data of the month of the end date and shows the new update time.
        /// </summary>
        internal void Recalculate()
        {
            try
            {
                // On failure the error box appears and the label keeps its old update time.
                DataAccessProvider.RecalculateData(this.dateTo.DateTime);
                this.ShowInfo();
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }
        }

        /// <summary>
        /// The supervisor's merchandisers and customers.
        /// </summary>
        private void FillM1()
        {
            // Runs on every supervisor change; the first M1 entry is All with no Id, so a new
            // supervisor resets the merchandiser to All.
            var supervisor = (ComboBoxItem)this.cmbM2.SelectedItem;
            this.cmbM1.Properties.Items.Clear();
            this.cmbM1.Properties.Items.Add(new ComboBoxItem { Text = Resources.All });
            foreach (DataRow row in DataAccessProvider.GetM1ByM2(supervisor.Id).Rows)
            {
                this.cmbM1.Properties.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row["ID"]), Text = row["Name"].ToString() });
            }

            this.cmbM1.SelectedIndex = 0;
            this.ShowInfo();
        }

        /// <summary>
        /// The customers, working days and update time.
        /// </summary>
        private void ShowInfo()
        {
            // The as cast allows the label to be shown with an empty distributor name when no
            // supervisor is selected.
            var supervisor = this.cmbM2.SelectedItem as ComboBoxItem;
            // The first row must exist, since its WorkDay and WorkDaysLeft are read directly.
            DataTable workingDays = DataAccessProvider.GetWorkingDays(this.dateTo.DateTime);
            this.lblInfo.Text = string.Format(
                "{0}: {1}\n{2}: {3}   {4}: {5}\n{6}",
                Resources.Distributor,
                supervisor == null ? string.Empty : DataAccessProvider.GetDistributorName((int)supervisor.Id),
                Resources.WorkDay,
                workingDays.Rows[0]["WorkDay"],
                Resources.WorkDaysLeft,
                workingDays.Rows[0]["WorkDaysLeft"],
                DataAccessProvider.LastRecalcDate);
        }

        /// <summary>
        /// Accepts valid settings.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void BtnOk_Click(object sender, EventArgs e)
        {
            string error = this.SettingsError();
            if (error != null)
            {
                XtraMessageBox.Show(error, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Setting DialogResult closes the modal form, while the early return above keeps it
            // open.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Builds the controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = Resources.FSMReport;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new System.Drawing.Size(460, 250);

            DateTime today = DateTime.Today;
            this.dateFrom = new DateEdit { Left = 110, Top = 12, Width = 120, DateTime = new DateTime(today.Year, today.Month, 1) };
            this.dateTo = new DateEdit { Left = 300, Top = 12, Width = 120, DateTime = today };
            this.cmbM2 = new ComboBoxEdit { Left = 110, Top = 46, Width = 310 };
            this.cmbM1 = new ComboBoxEdit { Left = 110, Top = 80, Width = 310 };
            this.lblInfo = new LabelControl { Left = 12, Top = 118, AutoSize = false, Width = 430, Height = 70 };
            this.btnOk = new SimpleButton { Text = "OK", Left = 260, Top = 210, Width = 90 };
            this.btnCancel = new SimpleButton { Text = "Отмена", Left = 356, Top = 210, Width = 90, DialogResult = DialogResult.Cancel };
            this.btnRecalc = new SimpleButton { Text = Resources.Recalculate, Left = 12, Top = 210, Width = 110 };
            this.btnRecalc.Click += (s, e) => this.Recalculate();
            this.cmbM2.SelectedIndexChanged += (s, e) => this.FillM1();
            this.dateTo.EditValueChanged += (s, e) => this.ShowInfo();
            this.btnOk.Click += this.BtnOk_Click;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;

            this.Controls.AddRange(new Control[]
            {
                new LabelControl { Text = Resources.From, Left = 12, Top = 16 }, this.dateFrom,
                new LabelControl { Text = "—", Left = 260, Top = 16 }, this.dateTo,
                new LabelControl { Text = "M2", Left = 12, Top = 50 }, this.cmbM2,
                new LabelControl { Text = "M1", Left = 12, Top = 84 }, this.cmbM1,
                this.lblInfo, this.btnOk, this.btnCancel, this.btnRecalc
            });
        }
    }
}
