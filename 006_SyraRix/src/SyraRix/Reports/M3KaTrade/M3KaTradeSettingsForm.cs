/*
 * Dialog that collects the report settings and turns them into one parameter set per tab. The
 * staff lists cascade from the top down: FillM3 loads M3 staff for the date, FillM2 loads the
 * chosen M3's M2 staff, and FillM1 loads the M1 staff of every checked M2. Each step clears the
 * lists below it. Changing the date, the M3 combo or an M2 check re-runs the cascade from that
 * level. OK closes the dialog only when SettingsError returns null, and callers then read
 * SheetParamsList.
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
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.ConfigXmlParser.Model;
using SyraRix.Reports.M3KaTrade.DataProvider;

namespace SyraRix.Reports.M3KaTrade
{
    /// <summary>
    /// Настройки отчета: дата, M3 (DSM), вид отчета (день M1/M2 или рейтинг), выбранные M2 и M1, или ввод планов месяца.
    /// </summary>
    public class M3KaTradeSettingsForm : XtraForm
    {
        /// <summary>
        /// Fixed tab ids that SheetParamsList stamps into each SheetParamCollection as TabId, one
        /// per tab kind.
        /// </summary>
        internal static readonly Guid M1TabId = new Guid("A3C1D001-0006-4000-8000-000000000001");
        internal static readonly Guid M2TabId = new Guid("A3C1D001-0006-4000-8000-000000000002");
        internal static readonly Guid RatingsTabId = new Guid("A3C1D001-0006-4000-8000-000000000003");

        private AllerelUIControl _parent;
        /// <summary>
        /// Raised while FillM3 rebuilds the M3 combo, so the combo's SelectedIndexChanged handler
        /// does not run FillM2 for every cleared or added item.
        /// </summary>
        private bool _loading;

        internal DateEdit dateReport;
        internal ComboBoxEdit cmbM3;
        internal RadioGroup rgReportType;
        internal CheckBox chkPlanInput;
        internal CheckedListBox lstM2;
        internal CheckedListBox lstM1;
        internal SimpleButton btnOk;
        internal SimpleButton btnCancel;

        public M3KaTradeSettingsForm()
        {
            InitializeComponent();
            FillM3();
        }

        public DateTime ReportDate
        {
            get { return dateReport.DateTime; }
            set { dateReport.DateTime = value; }
        }

        public int DsmId
        {
            // Returns -1 when nothing is selected, and SettingsError and FillM2 treat any negative
            // id as no M3 chosen.
            get { var item = cmbM3.SelectedItem as ComboBoxItem; return item == null ? -1 : (int)item.Id; }
        }

        public string DsmName
        {
            get { return cmbM3.Text; }
        }

        /// <summary>
        /// День M1/M2 (DailyMerch) или рейтинг (Fact)
        /// </summary>
        public TableType ReportType
        {
            // Index 1 is the second radio item (Fact); any other index, including -1 for no
            // selection, maps to DailyMerch.
            get { return rgReportType.SelectedIndex == 1 ? TableType.Fact : TableType.DailyMerch; }
        }

        public bool IsPlanInput
        {
            get { return chkPlanInput.Checked; }
        }

        /// <summary>
        /// Отмеченные M1
        /// </summary>
        public CheckedListBoxItemCollection M1List
        {
            get { return Checked(lstM1); }
        }

        /// <summary>
        /// Отмеченные M2
        /// </summary>
        public CheckedListBoxItemCollection M2List
        {
            get { return Checked(lstM2); }
        }

        /// <summary>
        /// Вкладки отчета вида отчета; при вводе планов они остаются рядом с вкладками планов
        /// </summary>
        public List<SheetParamCollection> SheetParamsList
        {
            get
            {
                var result = new List<SheetParamCollection>();
                // Both id lists are joined once with SqlConstants.DELIMITER_ID_LIST and shared by
                // every tab; an empty selection gives an empty string.
                string m2Ids = String.Join(SqlConstants.DELIMITER_ID_LIST, M2List.Select(i => i.Value));
                string m1Ids = String.Join(SqlConstants.DELIMITER_ID_LIST, M1List.Select(i => i.Value));
                // DailyMerch produces two tabs (M1, then M2), and any other type produces a single
                // ratings tab; each tab gets the same four parameters.
                var tabs = ReportType == TableType.DailyMerch
                    ? new[] { new { Id = M1TabId, Header = Resource.MainHeader_M1 }, new { Id = M2TabId, Header = Resource.MainHeader_M2 } }
                    : new[] { new { Id = RatingsTabId, Header = Resource.MainHeader_M3 } };
                foreach (var tab in tabs)
                {
                    var sheet = new SheetParamCollection { TabId = tab.Id, TableDataType = ReportType, MainHeader = tab.Header };
                    sheet.Add(new SheetParam { SqlParamName = "@Date", DisplayParamName = Resource.ReportDate, Value = ReportDate, DisplayValue = ReportDate.ToShortDateString() });
                    sheet.Add(new SheetParam { SqlParamName = "@DSM_ID", DisplayParamName = Resource.M3, Value = DsmId, DisplayValue = DsmName });
                    sheet.Add(new SheetParam { SqlParamName = "@M2_IDs", DisplayParamName = Resource.M2, Value = m2Ids, DisplayValue = String.Join(", ", M2List.Select(i => i.Description)) });
                    // The M1 display value is a count of checked over listed items rather than
                    // names, for example 3 / 12.
                    sheet.Add(new SheetParam { SqlParamName = "@M1_IDs", DisplayParamName = Resource.M1, Value = m1Ids, DisplayValue = M1List.Count + " / " + lstM1.Items.Count });
                    result.Add(sheet);
                }
                return result;
            }
        }

        public void SetParent(AllerelUIControl parent)
        {
            _parent = parent;
            // The owner is the form that hosts the parent control, so the dialog stays in front of
            // it.
            Owner = parent.FindForm();
        }

        public void SetReportType(TableType reportType)
        {
            rgReportType.SelectedIndex = reportType == TableType.DailyMerch ? 0 : 1;
        }

        public void SetDsmId(int dsmId)
        {
            // Matches by id against every combo item, so with several matches the last one wins
            // and with none the selection is left as it was. Setting SelectedIndex fires the
            // combo's handler, which rebuilds the M2 and M1 lists.
            for (int i = 0; i < cmbM3.Properties.Items.Count; i++)
            {
                if ((int)((ComboBoxItem)cmbM3.Properties.Items[i]).Id == dsmId)
                {
                    cmbM3.SelectedIndex = i;
                }
            }
        }

        public void SelectAllM2()
        {
            // Each check that changes state raises ItemCheck, so FillM1 rebuilds the M1 list once
            // per M2; after the last one, the list holds the M1 of every M2.
            for (int i = 0; i < lstM2.Items.Count; i++) lstM2.SetItemChecked(i, true);
        }

        public void SelectM2(int staffId)
        {
            for (int i = 0; i < lstM2.Items.Count; i++)
            {
                // Only checks matching items and never unchecks any; each change again rebuilds
                // the M1 list through ItemCheck.
                if (ConvertEx.ToInt(((CheckedListBoxItem)lstM2.Items[i]).Value) == staffId) lstM2.SetItemChecked(i, true);
            }
        }

        public void SelectAllM1()
        {
            for (int i = 0; i < lstM1.Items.Count; i++) lstM1.SetItemChecked(i, true);
        }

        /// <summary>
        /// Проверяет настройки: текст ошибки или null
        /// </summary>
        internal string SettingsError()
        {
            if (DsmId < 0)
                return Resource.M3_error;
            // Dates after today are rejected. The M3 check comes first, so only one message is
            // shown at a time.
            if (ReportDate > DateTime.Today)
                return Resource.Incorrect_Date;
            return null;
        }

        /// <summary>
        /// The checked items are gathered into a new collection, built on each read of M1List or
        /// M2List.
        /// </summary>
        private static CheckedListBoxItemCollection Checked(CheckedListBox list)
        {
            var result = new CheckedListBoxItemCollection();
            foreach (CheckedListBoxItem item in list.CheckedItems) result.Add(item);
            return result;
        }

        private void FillM3()
        {
            _loading = true;
            cmbM3.Properties.Items.Clear();
            // The M3 list depends on the report date, which is why a date change re-runs this
            // method. A null table leaves the combo empty.
            DataTable dsms = DataAccessProvider.GetPersonnel("M3", 0, ReportDate);
            if (dsms != null)
            {
                foreach (DataRow row in dsms.Rows)
                    cmbM3.Properties.Items.Add(new ComboBoxItem { Id = (int)row["Staff_ID"], Text = row["Staff_Name"].ToString() });
            }
            _loading = false;
            FillM2();
        }

        private void FillM2()
        {
            lstM2.Items.Clear();
            // With no M3 selected, the M2 list stays empty and FillM1 then empties the M1 list
            // too.
            if (DsmId >= 0)
            {
                DataTable supervisors = DataAccessProvider.GetPersonnel("M2", DsmId, ReportDate);
                if (supervisors != null)
                {
                    foreach (DataRow row in supervisors.Rows)
                        lstM2.Items.Add(new CheckedListBoxItem((int)row["Staff_ID"], row["Staff_Name"].ToString()));
                }
            }
            FillM1(-1, CheckState.Unchecked);
        }

        /// <summary>
        /// M1 отмеченных M2; changedIndex - M2, отметка которого сейчас меняется на newState
        /// </summary>
        private void FillM1(int changedIndex, CheckState newState)
        {
            // The list is rebuilt from scratch, so every M1 check is lost whenever any M2 check
            // changes.
            lstM1.Items.Clear();
            for (int i = 0; i < lstM2.Items.Count; i++)
            {
                // ItemCheck fires before the state changes, so for the changing item the new state
                // is used instead of GetItemChecked. Example: checking M2 index 2 passes 2 and
                // Checked, so that M2's M1 are loaded although GetItemChecked(2) still returns
                // false. Passing -1 reads every state as it stands.
                if (i == changedIndex ? newState != CheckState.Checked : !lstM2.GetItemChecked(i)) continue;
                DataTable merches = DataAccessProvider.GetPersonnel("M1", ConvertEx.ToInt(((CheckedListBoxItem)lstM2.Items[i]).Value), ReportDate);
                if (merches == null) continue;
                foreach (DataRow row in merches.Rows)
                    lstM1.Items.Add(new CheckedListBoxItem((int)row["Staff_ID"], row["Staff_Name"].ToString()));
            }
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            string error = SettingsError();
            if (error != null)
            {
                XtraMessageBox.Show(error, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Setting DialogResult closes the modal dialog; an error return above keeps it open.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Builds the controls in code and wires the cascade. A date change remembers the chosen M3
        /// id, reloads M3 and reselects that id. An M3 change reloads M2 unless _loading is set,
        /// and an M2 check change reloads M1. Cancel closes through its DialogResult without
        /// validation.
        /// </summary>
        private void InitializeComponent()
        {
            Text = Resource.FSMReportHeader;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new System.Drawing.Size(560, 420);

            dateReport = new DateEdit { Left = 110, Top = 12, Width = 120, DateTime = DateTime.Today };
            cmbM3 = new ComboBoxEdit { Left = 110, Top = 44, Width = 300 };
            rgReportType = new RadioGroup { Left = 12, Top = 76, Width = 260, Height = 52 };
            rgReportType.Properties.Items.Add(new RadioGroupItem(TableType.DailyMerch, Resource.Morning));
            rgReportType.Properties.Items.Add(new RadioGroupItem(TableType.Fact, Resource.Ratings));
            rgReportType.SelectedIndex = 0;
            chkPlanInput = new CheckBox { Left = 290, Top = 80, AutoSize = true, Text = "Ввод планов месяца" };
            lstM2 = new CheckedListBox { Left = 12, Top = 156, Width = 260, Height = 210, CheckOnClick = true };
            lstM1 = new CheckedListBox { Left = 288, Top = 156, Width = 260, Height = 210, CheckOnClick = true };
            btnOk = new SimpleButton { Text = "OK", Left = 362, Top = 380, Width = 90 };
            btnCancel = new SimpleButton { Text = "Отмена", Left = 458, Top = 380, Width = 90, DialogResult = DialogResult.Cancel };

            dateReport.EditValueChanged += (s, e) => { int dsm = DsmId; FillM3(); SetDsmId(dsm); };
            cmbM3.SelectedIndexChanged += (s, e) => { if (!_loading) FillM2(); };
            lstM2.ItemCheck += (s, e) => FillM1(e.Index, e.NewValue);
            btnOk.Click += BtnOk_Click;
            AcceptButton = btnOk;
            CancelButton = btnCancel;

            Controls.AddRange(new Control[] {
                new LabelControl { Text = Resource.ReportDate, Left = 12, Top = 16 }, dateReport,
                new LabelControl { Text = Resource.M3, Left = 12, Top = 48 }, cmbM3,
                rgReportType, chkPlanInput,
                new LabelControl { Text = Resource.M2, Left = 12, Top = 136 }, lstM2,
                new LabelControl { Text = Resource.M1, Left = 288, Top = 136 }, lstM1,
                btnOk, btnCancel });
        }
    }
}
