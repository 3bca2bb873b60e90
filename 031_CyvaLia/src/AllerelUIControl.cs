/*
 * POC mapping progress screen. ReportInit fills the lists with all staff and channels checked.
 * Show validates the settings with CheckSettings, then LoadReport picks the questionnaire or
 * client card data by the radio group and passes the uncovered-territory flag. The pivot's Custom
 * summary shows the share of filled rows, and a double-click changes a field's summary type.
 */
namespace CyvaLia
{
    using System;
    using System.Data;
    using System.Windows.Forms;

    using CyvaLia.POCMappingProgress.DataProvider;
    using DevExpress.Data.PivotGrid;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraPivotGrid;

    /// <summary>
    /// The POC mapping progress screen: for a wave, M4 staff and channels, how many questionnaires or client card
    /// fields were filled, by M4 and M3, in a pivot.
    /// </summary>
    public class AllerelUIControl : XtraUserControl
    {
        /// <summary>
        /// Messages returned by CheckSettings, the first missing setting only.
        /// </summary>
        internal const string WaveNotSelected = "Выберите волну.";
        internal const string StaffNotSelected = "Выберите хотя бы одного M4.";
        internal const string ChannelNotSelected = "Выберите хотя бы один канал.";

        public AllerelUIControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Fills the wave, staff and channel lists; 0 when the report is ready.
        /// </summary>
        public int ReportInit()
        {
            cmbWave.DisplayMember = "WaveName";
            cmbWave.ValueMember = "Wave_ID";
            cmbWave.DataSource = DataAccessProvider.GetWaves();
            chkStaff.Properties.DisplayMember = "StaffName";
            chkStaff.Properties.ValueMember = "Staff_ID";
            chkStaff.Properties.DataSource = DataAccessProvider.GetStaffM4();
            chkStaff.CheckAll();
            chkChannel.Properties.DisplayMember = "ChanelType";
            chkChannel.Properties.ValueMember = "ChanelType_id";
            chkChannel.Properties.DataSource = DataAccessProvider.GetChanels();
            chkChannel.CheckAll();
            return 0;
        }

        internal int WaveId
        {
            // No selection gives 0, which counts as no wave chosen.
            get { return cmbWave.SelectedValue == null ? 0 : Convert.ToInt32(cmbWave.SelectedValue); }
            set { cmbWave.SelectedValue = value; }
        }

        internal string Staff
        {
            get { return Convert.ToString(chkStaff.Properties.GetCheckedItems()); }
        }

        internal string Channel
        {
            get { return Convert.ToString(chkChannel.Properties.GetCheckedItems()); }
        }

        internal bool ClientCards
        {
            // Index 1 is the client card item of rgReport; 0 is the questionnaires item.
            get { return rgReport.SelectedIndex == 1; }
            set { rgReport.SelectedIndex = value ? 1 : 0; }
        }

        internal bool DoNotAccountUncoveredTerritory
        {
            get { return chkUncovered.Checked; }
            set { chkUncovered.Checked = value; }
        }

        internal PivotGridControl Pivot
        {
            get { return pivotGrid; }
        }

        /// <summary>
        /// The message for the first setting left empty, or null when the wave, staff and channel are all chosen.
        /// </summary>
        internal string CheckSettings()
        {
            if (WaveId == 0) return WaveNotSelected;
            if (Staff.Length == 0) return StaffNotSelected;
            if (Channel.Length == 0) return ChannelNotSelected;
            return null;
        }

        internal void LoadReport()
        {
            // The radio group decides which data set loads; both get the same wave, staff, channel
            // and uncovered flag.
            pivotGrid.DataSource = ClientCards
                ? DataAccessProvider.GetClientsCardsFillingData(WaveId, Staff, Channel, DoNotAccountUncoveredTerritory)
                : DataAccessProvider.GetQuestionnairiesFillingData(WaveId, Staff, Channel, DoNotAccountUncoveredTerritory);
        }

        internal void SetSummaryType(PivotGridField field, PivotSummaryType summaryType)
        {
            field.SummaryType = summaryType;
            pivotGrid.RefreshData();
        }

        /// <summary>
        /// The Custom summary of a data field: the share of the cell's rows with a non-zero value, in percent (the progress).
        /// </summary>
        private void pivotGrid_CustomSummary(object sender, PivotGridCustomSummaryEventArgs e)
        {
            PivotDrillDownDataSource rows = e.CreateDrillDownDataSource();
            // With no rows, CustomValue is left unset.
            if (rows.RowCount == 0) return;
            int filled = 0;
            for (int i = 0; i < rows.RowCount; i++)
                if (Convert.ToDecimal(rows[i][e.DataField] ?? 0m) != 0) filled++;
            // Three filled rows of 4 give 75; one of 3 gives 33.33.
            e.CustomValue = Math.Round(filled * 100m / rows.RowCount, 2);
        }

        private void pivotGrid_CellDoubleClick(object sender, PivotCellEventArgs e)
        {
            using (var form = new CustomSummaryType(e.DataField.SummaryType))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    SetSummaryType(e.DataField, form.SelectedSummaryType);
            }
        }

        private void btnShow_Click(object sender, EventArgs e)
        {
            string message = CheckSettings();
            // On a missing setting only the warning shows and the pivot keeps its data.
            if (message != null)
                XtraMessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            else
                LoadReport();
        }

        #region Designer code

        private PanelControl pnlSettings;
        private LabelControl lblWave;
        private LabelControl lblStaff;
        private LabelControl lblChannel;
        private ComboBox cmbWave;
        private CheckedComboBoxEdit chkStaff;
        private CheckedComboBoxEdit chkChannel;
        private CheckBox chkUncovered;
        private RadioGroup rgReport;
        private SimpleButton btnShow;
        private PivotGridControl pivotGrid;

        /// <summary>
        /// pivotGrid is added before pnlSettings so the top panel docks first. The radio item
        /// values 0 and 1 match the indexes ClientCards reads.
        /// </summary>
        private void InitializeComponent()
        {
            pnlSettings = new PanelControl();
            lblWave = new LabelControl();
            lblStaff = new LabelControl();
            lblChannel = new LabelControl();
            cmbWave = new ComboBox();
            chkStaff = new CheckedComboBoxEdit();
            chkChannel = new CheckedComboBoxEdit();
            chkUncovered = new CheckBox();
            rgReport = new RadioGroup();
            btnShow = new SimpleButton();
            pivotGrid = new PivotGridControl();
            pivotGrid.BeginInit();
            SuspendLayout();
            // settings
            lblWave.Location = new System.Drawing.Point(8, 10);
            lblWave.Text = "Волна";
            cmbWave.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbWave.Location = new System.Drawing.Point(70, 7);
            cmbWave.Size = new System.Drawing.Size(200, 21);
            lblStaff.Location = new System.Drawing.Point(8, 38);
            lblStaff.Text = "M4";
            chkStaff.Location = new System.Drawing.Point(70, 35);
            chkStaff.Size = new System.Drawing.Size(200, 21);
            lblChannel.Location = new System.Drawing.Point(290, 10);
            lblChannel.Text = "Канал";
            chkChannel.Location = new System.Drawing.Point(340, 7);
            chkChannel.Size = new System.Drawing.Size(200, 21);
            chkUncovered.Location = new System.Drawing.Point(290, 35);
            chkUncovered.Size = new System.Drawing.Size(260, 21);
            chkUncovered.Text = "Не учитывать непокрытую территорию";
            rgReport.Location = new System.Drawing.Point(560, 3);
            rgReport.Size = new System.Drawing.Size(215, 56);
            rgReport.Properties.Items.Add(new RadioGroupItem(0, "Заполнение анкет"));
            rgReport.Properties.Items.Add(new RadioGroupItem(1, "Заполнение карточек клиентов"));
            rgReport.SelectedIndex = 0;
            btnShow.Location = new System.Drawing.Point(785, 6);
            btnShow.Size = new System.Drawing.Size(120, 23);
            btnShow.Text = "Сформировать";
            btnShow.Click += btnShow_Click;
            pnlSettings.Dock = DockStyle.Top;
            pnlSettings.Height = 64;
            pnlSettings.Controls.AddRange(new Control[] { lblWave, cmbWave, lblStaff, chkStaff, lblChannel, chkChannel, chkUncovered, rgReport, btnShow });
            // pivotGrid
            pivotGrid.Dock = DockStyle.Fill;
            pivotGrid.Fields.AddRange(
                new PivotGridField("M4", PivotArea.RowArea) { Caption = "M4" },
                new PivotGridField("M3", PivotArea.RowArea) { Caption = "M3" },
                new PivotGridField("M2", PivotArea.FilterArea) { Caption = "M2" },
                new PivotGridField("Channel", PivotArea.FilterArea) { Caption = "Канал" },
                new PivotGridField("FieldName", PivotArea.ColumnArea) { Caption = "Поле" },
                new PivotGridField("Total", PivotArea.DataArea) { Caption = "Всего" },
                new PivotGridField("Filled", PivotArea.DataArea) { Caption = "Заполнено" });
            pivotGrid.CustomSummary += pivotGrid_CustomSummary;
            pivotGrid.CellDoubleClick += pivotGrid_CellDoubleClick;
            // AllerelUIControl
            Controls.Add(pivotGrid);
            Controls.Add(pnlSettings);
            Name = "AllerelUIControl";
            Text = "POC Mapping Progress";
            Size = new System.Drawing.Size(900, 500);
            pivotGrid.EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
