/*
 * Collects the report settings and turns them into per-tab query parameters. The constructor loads
 * the M2 list and the full M1 list for the report id once. Choosing an M2 refills the M1 combo
 * from that cached table, and changing the report date reloads the distributor and working-day
 * text. SetParent must be called with the report control before SheetParamsList is read. It sorts
 * tabs into M1 diary and M1 analysis tabs, and SheetParamsList uses that sorting and parent.Report
 * to give each tab only the parameters its select queries declare. OK closes the form only when
 * SettingsError returns null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using CyvaLia;
using DevExpress.XtraEditors;
using EVDATRA.Reports.M1M2.Properties;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.WinForms;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ConfigXmlParser.Model;
using Ixvonex.Reports.DataAccess;

namespace EVDATRA.Reports.M1M2
{
    /// <summary>
    /// Форма настроек отчета: дата отчета, начало периода дневника, M2 и его M1 (или все M1 этого M2)
    /// </summary>
    public class SettingsForm : XtraForm
    {
        private AllerelUIControl parent;
        /// <summary>
        /// All M1 rows of the report, loaded once; FillM1 filters them by Supervisor_ID instead of
        /// querying again.
        /// </summary>
        private readonly DataTable m1List;
        /// <summary>
        /// Filled by ShowDayInfo and reused in every tab's main header.
        /// </summary>
        private string distributorName;
        internal DateEdit dateReport;
        internal DateEdit dateFrom;
        internal ComboBoxEdit cmbM2;
        internal ComboBoxEdit cmbM1;
        internal LabelControl lblInfo;
        internal SimpleButton btnOk;
        internal SimpleButton btnCancel;

        public SettingsForm(int reportId)
        {
            InitializeComponent();
            // Created once here; SetParent clears and refills them.
            M1AnTabs = new List<Guid>();
            M1DaTabs = new List<Guid>();
            var reportParam = new SqlParameter("@ReportId", reportId);
            foreach (DataRow row in DataAccessLayer.ExecuteStoredProcedure("spDW_SupervisorsGetList", reportParam).Tables[0].Rows)
                cmbM2.Properties.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row["Supervisor_ID"]), Text = row["Supervisor_name"].ToString() });
            m1List = DataAccessLayer.ExecuteStoredProcedure("spDW_MerchandisersGetList", new SqlParameter("@ReportId", reportId)).Tables[0];
            // Selecting the first M2 raises SelectedIndexChanged, which runs FillM1. With no M2
            // rows, the M1 combo stays empty and SettingsError returns NoData.
            if (cmbM2.Properties.Items.Count > 0)
                cmbM2.SelectedIndex = 0;
            // Called directly so the info label and distributorName are filled before the user
            // changes any date.
            ShowDayInfo();
        }

        /// <summary>
        /// Вкладки анализа M1 (их таблицы спрашивают M1)
        /// </summary>
        public List<Guid> M1AnTabs { get; private set; }

        /// <summary>
        /// Вкладки дневника M1 (процедура дневника)
        /// </summary>
        public List<Guid> M1DaTabs { get; private set; }

        /// <summary>
        /// Параметры каждой вкладки отчета: те параметры ее запросов, которые задает форма
        /// </summary>
        public List<SheetParamCollection> SheetParamsList
        {
            get
            {
                // An M2 is expected here, because SettingsError keeps the form from closing with
                // OK without one.
                var m2 = (ComboBoxItem)cmbM2.SelectedItem;
                var m1 = cmbM1.SelectedItem as ComboBoxItem;
                // Values are keyed by SQL parameter name. The diary's first parameter gets
                // dateFrom, and its second parameter and the plain date parameter get the report
                // date. For example, From 1 March and Date 15 March give PARAM_1 = 1 March and
                // PARAM_2 = 15 March. The "All" M1 item has no Id, so it sends DBNull.
                var values = new Dictionary<string, SheetParam>
                {
                    { Resources.DateSql, new SheetParam { SqlParamName = Resources.DateSql, DisplayParamName = Resources.Date, Value = dateReport.DateTime.Date, DisplayValue = dateReport.DateTime.ToShortDateString() } },
                    { Resources.SQL_spDW_M1_OffTrade_OperationalDaylik_PARAM_1, new SheetParam { SqlParamName = Resources.SQL_spDW_M1_OffTrade_OperationalDaylik_PARAM_1, DisplayParamName = Resources.From, Value = dateFrom.DateTime.Date, DisplayValue = dateFrom.DateTime.ToShortDateString() } },
                    { Resources.SQL_spDW_M1_OffTrade_OperationalDaylik_PARAM_2, new SheetParam { SqlParamName = Resources.SQL_spDW_M1_OffTrade_OperationalDaylik_PARAM_2, DisplayParamName = Resources.Date, Value = dateReport.DateTime.Date, DisplayValue = dateReport.DateTime.ToShortDateString() } },
                    { Resources.SupervisorIdSql, new SheetParam { SqlParamName = Resources.SupervisorIdSql, DisplayParamName = "M2", Value = m2.Id, DisplayValue = m2.Text } },
                    { Resources.MerchIdSql, new SheetParam { SqlParamName = Resources.MerchIdSql, DisplayParamName = "M1", Value = m1 == null || m1.Id == null ? DBNull.Value : m1.Id, DisplayValue = cmbM1.Text } },
                };

                var result = new List<SheetParamCollection>();
                // One collection per tab, in the order of parent.Report.Tabs; this needs SetParent
                // to have been called.
                foreach (Tab tab in parent.Report.Tabs)
                {
                    bool editable = tab.Tables.Any(t => t.Type == TableType.Editabled);
                    // The order of checks decides the header. M1 tabs come first, then any tab
                    // with an editable table gets the plan header, then the worst TT tab, and
                    // everything else gets the M2 header. An editable tab listed as an M1 tab
                    // therefore still gets the M1 header.
                    string header = M1AnTabs.Contains(tab.Id) || M1DaTabs.Contains(tab.Id) ? Resources.MainHeader_M1
                        : editable ? Resources.MainHeader_M2_Plan
                        : tab.Id == Constants.M2WorstTT ? Resources.MainHeader_M2_WorstTT : Resources.MainHeader_M2;
                    var sheet = new SheetParamCollection
                    {
                        TabId = tab.Id,
                        TableDataType = editable ? TableType.Editabled : TableType.All,
                        MainHeader = string.Format("{0}. {1}: {2}", header, Resources.Distributor, distributorName)
                    };
                    // Distinct parameter names from all select queries of the tab; queries with
                    // null Parameters add nothing. Names the form does not set are skipped, so a
                    // tab without M1 queries never receives MerchIdSql.
                    foreach (string name in SelectQueries(tab).SelectMany(q => q.Parameters ?? new Parameter[0]).Select(p => p.Name).Distinct())
                    {
                        SheetParam param;
                        if (values.TryGetValue(name, out param))
                            sheet.Add(param);
                    }
                    result.Add(sheet);
                }
                return result;
            }
        }

        /// <summary>
        /// Запоминает элемент отчета и находит в его конфигурации вкладки M1: дневник (процедура дневника) и анализ
        /// (остальные вкладки, запросы которых спрашивают M1)
        /// </summary>
        public void SetParent(AllerelUIControl parent)
        {
            this.parent = parent;
            // Clearing first keeps repeated calls from adding the same ids twice.
            M1AnTabs.Clear();
            M1DaTabs.Clear();
            foreach (Tab tab in parent.Report.Tabs)
            {
                var queries = SelectQueries(tab).ToList();
                // The diary check wins, so a tab is never in both lists. A tab running the diary
                // procedure goes to M1DaTabs even if its other queries ask for MerchIdSql.
                if (queries.Any(q => q.Name == Resources.SQL_spDW_M1_OffTrade_OperationalDaylik))
                    M1DaTabs.Add(tab.Id);
                else if (queries.Any(q => q.Parameters != null && q.Parameters.Any(p => p.Name == Resources.MerchIdSql)))
                    M1AnTabs.Add(tab.Id);
            }
        }

        /// <summary>
        /// Проверяет настройки: текст ошибки или null
        /// </summary>
        internal string SettingsError()
        {
            if (cmbM2.SelectedItem == null)
                return Resources.NoData;
            // Dates are compared without time, so a From date on the same day as the report date
            // passes.
            if (dateFrom.DateTime.Date > dateReport.DateTime.Date)
                return Resources.Error_Date;
            return null;
        }

        private static IEnumerable<Query> SelectQueries(Tab tab)
        {
            // Tables with null Queries are skipped, and only queries of the Select type are kept.
            return tab.Tables.Where(t => t.Queries != null).SelectMany(t => t.Queries).Where(q => q.SqlQueryType == SQLQueryType.Select);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            string error = SettingsError();
            if (error != null)
            {
                // The form stays open because DialogResult is not set.
                XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult closes the modal form with OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Список M1: "Все" и M1 выбранного M2
        /// </summary>
        private void FillM1()
        {
            var m2 = cmbM2.SelectedItem as ComboBoxItem;
            cmbM1.Properties.Items.Clear();
            // The "All" item always comes first and has no Id.
            cmbM1.Properties.Items.Add(new ComboBoxItem { Text = Resources.All });
            foreach (DataRow row in m1List.Rows)
            {
                // M1 rows of other supervisors are skipped; with no M2 selected only "All"
                // remains.
                if (m2 != null && Convert.ToInt32(row["Supervisor_ID"]) == (int)m2.Id)
                    cmbM1.Properties.Items.Add(new ComboBoxItem { Id = Convert.ToInt32(row["Merch_id"]), Text = row["MerchName"].ToString() });
            }
            // Index 0 always exists because "All" was just added.
            cmbM1.SelectedIndex = 0;
        }

        /// <summary>
        /// Дистрибьютор, месяц отчета, рабочий день и сколько рабочих дней осталось
        /// </summary>
        private void ShowDayInfo()
        {
            DataSet distributor = DataAccessLayer.ExecuteStoredProcedure("spDW_M_GetDistributorName");
            distributorName = distributor.Tables[0].Rows.Count > 0 ? distributor.Tables[0].Rows[0][0].ToString() : string.Empty;
            // Only the first row is read. A null WD counts as day 0, and the days left are
            // WorkDays minus WD: WorkDays 21 and WD 10 show "10 / 11".
            DataRow days = DataAccessLayer.ExecuteStoredProcedure("spDW_OnWorkingDays", new SqlParameter("@Date", dateReport.DateTime.Date)).Tables[0].Rows[0];
            int workDay = days.IsNull("WD") ? 0 : Convert.ToInt32(days["WD"]);
            lblInfo.Text = string.Format("{0}: {1}\n{2}: {3:MMMM yyyy}\n{4}: {5} / {6}: {7}",
                Resources.Distributor, distributorName, Resources.ReportMounth, dateReport.DateTime,
                Resources.WorkDay, workDay, Resources.WorkDaysLeft, Convert.ToInt32(days["WorkDays"]) - workDay);
        }

        #region Controls

        /// <summary>
        /// dateFrom starts on the first day of dateReport's month. Both handlers are attached here,
        /// before the constructor fills the M2 list, so selecting the first M2 already fills the M1
        /// list.
        /// </summary>
        private void InitializeComponent()
        {
            Text = Resources.FSMReport;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(440, 250);

            dateReport = new DateEdit { Left = 100, Top = 12, Width = 120 };
            dateFrom = new DateEdit { Left = 300, Top = 12, Width = 120 };
            dateFrom.DateTime = new DateTime(dateReport.DateTime.Year, dateReport.DateTime.Month, 1);
            dateReport.EditValueChanged += (s, e) => ShowDayInfo();
            cmbM2 = new ComboBoxEdit { Left = 100, Top = 46, Width = 320 };
            cmbM1 = new ComboBoxEdit { Left = 100, Top = 80, Width = 320 };
            cmbM2.SelectedIndexChanged += (s, e) => FillM1();
            lblInfo = new LabelControl { Left = 12, Top = 116, AutoSize = false, Width = 410, Height = 70 };
            btnOk = new SimpleButton { Text = "OK", Left = 234, Top = 208, Width = 90 };
            btnCancel = new SimpleButton { Text = "Отмена", Left = 330, Top = 208, Width = 90, DialogResult = DialogResult.Cancel };
            btnOk.Click += btnOk_Click;
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] {
                new LabelControl { Text = Resources.Date, Left = 12, Top = 16 }, dateReport,
                new LabelControl { Text = Resources.From, Left = 250, Top = 16 }, dateFrom,
                new LabelControl { Text = "M2", Left = 12, Top = 50 }, cmbM2,
                new LabelControl { Text = "M1", Left = 12, Top = 84 }, cmbM1,
                lblInfo, btnOk, btnCancel });
        }

        #endregion
    }
}
