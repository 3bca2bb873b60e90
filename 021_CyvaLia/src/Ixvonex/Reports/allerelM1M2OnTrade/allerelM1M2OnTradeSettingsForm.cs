/*
 * Settings dialog for the M1/M2 report that takes a day or a period, a morning or evening mode,
 * and an M2 or M1 filter, and turns them into parameter collections for the report's M1 tabs. The
 * M2 list is filled once. Choosing an M2 refills the M1 list and records each M1's supervisor,
 * which OK uses to derive SupervisorId when only an M1 is picked. SetParent must be called before
 * SheetParamsList is read, because it builds the tab lists that the getter looks up. The info
 * label follows the start date and the recalc button.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using CyvaLia;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ConfigXmlParser.Model;
using Ixvonex.Reports.allerelM1M2OnTrade.DataAccess;
using Ixvonex.Reports.allerelM1M2OnTrade.Properties;

namespace Ixvonex.Reports.allerelM1M2OnTrade
{
    /// <summary>
    /// Форма настроек отчета: дата или период, M2 (супервайзер), M1 (мерчендайзер), утро (отметки) или вечер (итоги по дням)
    /// </summary>
    public class allerelM1M2OnTradeSettingsForm : XtraForm
    {
        /// <summary>
        /// Report control passed to SetParent; its configuration supplies the tabs.
        /// </summary>
        private AllerelUIControl parent;
        internal RadioGroup rgPeriod;
        internal RadioGroup rgTime;
        internal DateEdit dateFrom;
        internal DateEdit dateTo;
        internal ComboBoxEdit cmbM2;
        internal ComboBoxEdit cmbM1;
        internal LabelControl lblInfo;
        internal SimpleButton btnRecalc;
        internal SimpleButton btnOk;
        internal SimpleButton btnCancel;

        public allerelM1M2OnTradeSettingsForm()
        {
            InitializeComponent();
            FillM2();
            ShowDayInfo();
        }

        /// <summary>
        /// Дата отчета (дата "с" для периода)
        /// </summary>
        public DateTime ReportDate
        {
            get { return dateFrom.DateTime; }
        }

        /// <summary>
        /// Дата "по": для отчета в день совпадает с датой отчета
        /// </summary>
        public DateTime EndDate
        {
            // Example: in day mode with 5 March as the start date, both dates are 5 March,
            // whatever dateTo holds.
            get { return rgPeriod.SelectedIndex == 1 ? dateTo.DateTime : dateFrom.DateTime; }
        }

        /// <summary>
        /// ID начальника (M2): выбранного, или начальника выбранного M1
        /// </summary>
        public int SupervisorId { get; private set; }

        /// <summary>
        /// Утро - таблицы отметок (Regular), вечер - итоги по дням (Pivot)
        /// </summary>
        public TableType ActiveTableTypes
        {
            // Index 1 (evening) selects Pivot; morning or any other index gives Regular.
            get { return rgTime.SelectedIndex == 1 ? TableType.Pivot : TableType.Regular; }
        }

        /// <summary>
        /// Вкладки отчета каждого вида M1 (A, B, C)
        /// </summary>
        public Dictionary<Guid, List<Guid>> M1Tabs { get; private set; }

        /// <summary>
        /// Параметры вкладок: утром вкладки плана (A, B), вечером все вкладки M1
        /// </summary>
        public List<SheetParamCollection> SheetParamsList
        {
            get
            {
                var result = new List<SheetParamCollection>();
                ComboBoxItem m1 = cmbM1.SelectedItem as ComboBoxItem;
                // The "All" item has no Id, so no M1 filter is sent as DBNull.
                object merchId = m1 == null || m1.Id == null ? DBNull.Value : m1.Id;
                string header = string.Format("{0}. {1}: {2}", Resources.MainHeader_Supervisor, Resources.Distributor, DataAccessProvider.DistributorName);
                // Evening goes through every kind in Constants.M1Tabs, morning only through
                // Constants.M1TabsPlan. Every kind read here must be a key that SetParent created,
                // or the dictionary lookup throws.
                foreach (Guid kind in ActiveTableTypes == TableType.Pivot ? Constants.M1Tabs : Constants.M1TabsPlan)
                {
                    foreach (Guid tabId in M1Tabs[kind])
                    {
                        // All sheets share the same parameters; only the tab id differs.
                        var sheet = new SheetParamCollection { TabId = tabId, TableDataType = ActiveTableTypes, MainHeader = header };
                        sheet.Add(new SheetParam { SqlParamName = "@Date", DisplayParamName = Resources.Date, Value = ReportDate, DisplayValue = ReportDate.ToShortDateString() });
                        sheet.Add(new SheetParam { SqlParamName = "@EndDate", DisplayParamName = Resources.Period, Value = EndDate, DisplayValue = EndDate.ToShortDateString() });
                        sheet.Add(new SheetParam { SqlParamName = "@Supervisor_id", DisplayParamName = Resources.M2, Value = SupervisorId, DisplayValue = cmbM2.Text });
                        sheet.Add(new SheetParam { SqlParamName = "@Merch_id", DisplayParamName = Resources.M1, Value = merchId, DisplayValue = cmbM1.Text });
                        result.Add(sheet);
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Запоминает элемент отчета и раскладывает вкладки его конфигурации по видам M1
        /// </summary>
        public void SetParent(AllerelUIControl parent)
        {
            this.parent = parent;
            // Each kind maps to the ids of the configuration's tabs whose Id equals that kind, so
            // a kind the configuration lacks gets an empty list and adds no sheets.
            M1Tabs = Constants.M1Tabs.ToDictionary(kind => kind, kind => parent.Report.Tabs.Where(t => t.Id == kind).Select(t => t.Id).ToList());
        }

        /// <summary>
        /// Проверяет настройки: текст ошибки или null
        /// </summary>
        internal string SettingsError()
        {
            // Dates are compared only in period mode; in day mode dateTo is ignored.
            if (rgPeriod.SelectedIndex == 1 && dateFrom.DateTime > dateTo.DateTime)
                return Resources.Error_Date;
            ComboBoxItem m2 = cmbM2.SelectedItem as ComboBoxItem;
            ComboBoxItem m1 = cmbM1.SelectedItem as ComboBoxItem;
            // Fails only when both lists are on "All"; one concrete M2 or M1 is enough.
            if ((m2 == null || m2.Id == null) && (m1 == null || m1.Id == null))
                return Resources.SelectM2OrM1;
            return null;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string error = SettingsError();
            if (error != null)
            {
                XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ComboBoxItem m2 = (ComboBoxItem)cmbM2.SelectedItem;
            // A chosen M2 wins. Otherwise validation guarantees a chosen M1, and its supervisor
            // comes from the map that FillM1 fills. Example: M2 "All" and an M1 with id 12 whose
            // row had Supervisor_id 4 give SupervisorId 4.
            SupervisorId = m2 != null && m2.Id != null ? (int)m2.Id : m1Supervisors[(int)((ComboBoxItem)cmbM1.SelectedItem).Id];
            DialogResult = DialogResult.OK;
        }

        private void btnRecalc_Click(object sender, EventArgs e)
        {
            try
            {
                // Recalculates for the start date only, then refreshes the info label; a failure
                // shows the message and leaves the form open.
                DataAccessProvider.RecalculateData(dateFrom.DateTime);
                ShowDayInfo();
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
        }

        /// <summary>
        /// Список M2; первый элемент "Все"
        /// </summary>
        private void FillM2()
        {
            // The first item has no Id, and both SettingsError and SheetParamsList treat it as no
            // filter.
            cmbM2.Properties.Items.Add(new ComboBoxItem { Text = Resources.All });
            foreach (DataRow row in DataAccessProvider.AllM2.Rows)
                cmbM2.Properties.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row["Supervisor_ID"]), Text = row["Supervisor_name"].ToString() });
            // Selecting an item raises the SelectedIndexChanged handler wired in
            // InitializeComponent, which fills the M1 list for that M2.
            cmbM2.SelectedIndex = 0;
        }

        /// <summary>
        /// Список M1: подчиненные выбранного M2, или все M1
        /// </summary>
        private void FillM1()
        {
            ComboBoxItem m2 = cmbM2.SelectedItem as ComboBoxItem;
            // "All" or no selection lists every M1; otherwise only the chosen M2's subordinates
            // are listed.
            DataTable merches = m2 == null || m2.Id == null ? DataAccessProvider.AllM1 : DataAccessProvider.GetMerchesBySupervisor(m2.Id);
            cmbM1.Properties.Items.Clear();
            // The map is cleared together with the list, so it holds only the M1s on offer and OK
            // can look up the selected one.
            m1Supervisors.Clear();
            cmbM1.Properties.Items.Add(new ComboBoxItem { Text = Resources.All });
            if (merches != null)
            {
                foreach (DataRow row in merches.Rows)
                {
                    int merchId = Convert.ToInt32(row["Merch_id"]);
                    // If a Merch_id appears twice, the supervisor from the last row is kept.
                    m1Supervisors[merchId] = Convert.ToInt32(row["Supervisor_id"]);
                    cmbM1.Properties.Items.Add(new ComboBoxItem { Id = merchId, Text = row["MerchName"].ToString() });
                }
            }
            // Resets the M1 choice to "All" whenever the M2 changes.
            cmbM1.SelectedIndex = 0;
        }

        /// <summary>
        /// Дистрибьютор, рабочие дни месяца и время обновления данных на дату отчета
        /// </summary>
        private void ShowDayInfo()
        {
            // The working-days table must have at least one row. The update table may be empty,
            // which leaves the last line blank.
            DataTable workingDays = DataAccessProvider.GetWorkingDays(dateFrom.DateTime);
            DataTable update = DataAccessProvider.GetUpdateDAta(dateFrom.DateTime);
            lblInfo.Text = string.Format("{0}: {1}\n{2}: {3} / {4}: {5}\n{6}",
                Resources.Distributor, DataAccessProvider.DistributorName,
                Resources.WorkDay, workingDays.Rows[0]["WD"], Resources.WorkDays, workingDays.Rows[0]["WorkDays"],
                update.Rows.Count > 0 ? update.Rows[0][0].ToString() : string.Empty);
        }

        #region Controls

        /// <summary>
        /// Maps each M1 id to its supervisor id. It is set as a field initializer, so it already
        /// exists when the constructor's first FillM1 runs.
        /// </summary>
        private readonly Dictionary<int, int> m1Supervisors = new Dictionary<int, int>();

        private void InitializeComponent()
        {
            Text = Resources.FSMReportHeader;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(470, 330);

            rgPeriod = new RadioGroup { Left = 12, Top = 12, Width = 220, Height = 52 };
            rgPeriod.Properties.Items.Add(new RadioGroupItem(0, Resources.ReportDay));
            rgPeriod.Properties.Items.Add(new RadioGroupItem(1, Resources.ReportMounth));
            rgPeriod.SelectedIndex = 0;
            rgTime = new RadioGroup { Left = 240, Top = 12, Width = 220, Height = 52 };
            rgTime.Properties.Items.Add(new RadioGroupItem(0, Resources.Morning));
            rgTime.Properties.Items.Add(new RadioGroupItem(1, Resources.Evening));
            rgTime.SelectedIndex = 0;
            dateFrom = new DateEdit { Left = 120, Top = 72, Width = 120 };
            dateTo = new DateEdit { Left = 300, Top = 72, Width = 120 };
            dateFrom.EditValueChanged += (s, e) => ShowDayInfo();
            cmbM2 = new ComboBoxEdit { Left = 120, Top = 106, Width = 300 };
            cmbM1 = new ComboBoxEdit { Left = 120, Top = 140, Width = 300 };
            cmbM2.SelectedIndexChanged += (s, e) => FillM1();
            lblInfo = new LabelControl { Left = 12, Top = 178, AutoSize = false, Width = 440, Height = 60 };
            btnRecalc = new SimpleButton { Text = "Пересчитать", Left = 12, Top = 290, Width = 120 };
            btnOk = new SimpleButton { Text = "OK", Left = 270, Top = 290, Width = 90 };
            btnCancel = new SimpleButton { Text = "Отмена", Left = 366, Top = 290, Width = 90, DialogResult = DialogResult.Cancel };
            btnRecalc.Click += btnRecalc_Click;
            btnOk.Click += btnOk_Click;
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] {
                rgPeriod, rgTime,
                new LabelControl { Text = Resources.Date, Left = 12, Top = 76 }, dateFrom,
                new LabelControl { Text = "—", Left = 270, Top = 76 }, dateTo,
                new LabelControl { Text = Resources.M2, Left = 12, Top = 110 }, cmbM2,
                new LabelControl { Text = Resources.M1, Left = 12, Top = 144 }, cmbM1,
                lblInfo, btnRecalc, btnOk, btnCancel });
        }

        #endregion
    }
}
