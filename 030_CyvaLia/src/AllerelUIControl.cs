/*
 * POC mapping data screen. ReportInit fills the lists with all staff and channels checked and
 * reads write access once. The buttons validate the settings, then load the pivot through
 * LoadReport or the flat grid through SetSource and ShowReport, each switching to its own tab.
 * Category refresh needs write access and a confirmation, then reloads the pivot. Printing and
 * export build a printable link from whichever tab is selected.
 */
namespace CyvaLia
{
    using System;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    using CyvaLia.POCMappingData;
    using CyvaLia.POCMappingData.Core;
    using CyvaLia.POCMappingData.DataProvider;
    using CyvaLia.POCMappingData.Properties;
    using DevExpress.Data.PivotGrid;
    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid;
    using DevExpress.XtraPivotGrid;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraTab;

    /// <summary>
    /// The POC mapping data screen: wave, M4 staff and channels chosen on top, the mapping data in a pivot and
    /// the flat data per outlet in a grid; categories are recalculated only with write access.
    /// </summary>
    public class AllerelUIControl : XtraUserControl, IReport, IFlatReport
    {
        private readonly int _reportId;

        /// <summary>
        /// Set only in ReportInit; until then it is false, so the category refresh is refused.
        /// </summary>
        private bool _hasWriteAccess;

        /// <summary>
        /// Kept apart from the grid so SetSource can store data and ShowReport can bind it later.
        /// </summary>
        private DataTable _flatSource;

        public AllerelUIControl(int reportId)
        {
            _reportId = reportId;
            InitializeComponent();
        }

        /// <summary>
        /// Fills the wave, staff and channel lists and checks the write access; 0 when the report is ready.
        /// </summary>
        public int ReportInit()
        {
            // Members are set before DataSource so the list binds using these columns.
            cmbWave.DisplayMember = "WaveName";
            cmbWave.ValueMember = "Wave_ID";
            cmbWave.DataSource = DataAccessProvider.GetWaves();
            chkStaff.Properties.DisplayMember = "StaffName";
            chkStaff.Properties.ValueMember = "Staff_ID";
            chkStaff.Properties.DataSource = DataAccessProvider.GetStaffM4();
            // Checking everything lets the staff and channel checks pass without any user action.
            chkStaff.CheckAll();
            chkChannel.Properties.DisplayMember = "ChanelType";
            chkChannel.Properties.ValueMember = "ChanelType_id";
            chkChannel.Properties.DataSource = DataAccessProvider.GetChannels();
            chkChannel.CheckAll();
            _hasWriteAccess = DataAccessProvider.UserHasWriteAccess(_reportId);
            // The button is disabled without access, and RefreshCathegories checks the flag again.
            btnRefreshCath.Enabled = _hasWriteAccess;
            return 0;
        }

        #region Settings

        internal int WaveId
        {
            // No selection gives 0, which CheckSettings treats as no wave chosen.
            get { return cmbWave.SelectedValue == null ? 0 : Convert.ToInt32(cmbWave.SelectedValue); }
        }

        internal string Staff
        {
            // Checked values as text, passed unchanged to the data provider; the text is empty
            // when nothing is checked.
            get { return Convert.ToString(chkStaff.Properties.GetCheckedItems()); }
        }

        internal string Channel
        {
            get { return Convert.ToString(chkChannel.Properties.GetCheckedItems()); }
        }

        /// <summary>
        /// The message for the first setting left empty, or null when the wave, staff and channel are all chosen.
        /// </summary>
        internal string CheckSettings()
        {
            // Only the first missing setting is reported, in the order wave, staff, channel.
            if (WaveId == 0) return Resources.WaveNotSelected;
            if (Staff.Length == 0) return Resources.StaffNotSelected;
            if (Channel.Length == 0) return Resources.ChannelNotSelected;
            return null;
        }

        private bool SettingsAreValid()
        {
            string message = CheckSettings();
            if (message == null) return true;
            XtraMessageBox.Show(message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            return false;
        }

        #endregion

        #region Report

        internal PivotGridControl Pivot
        {
            get { return pivotGrid; }
        }

        internal GridControl FlatGrid
        {
            get { return gridFlat; }
        }

        internal void LoadReport()
        {
            // Replaces the pivot source and brings its tab forward.
            pivotGrid.DataSource = DataAccessProvider.GetMappingData(WaveId, Staff, Channel);
            tabReport.SelectedTabPage = tabPivot;
        }

        internal void LoadFlatReport()
        {
            SetSource(DataAccessProvider.GetMappingDataFlat(WaveId, Staff, Channel));
            ShowReport();
        }

        public void SetSource(DataTable source)
        {
            _flatSource = source;
        }

        public void ShowReport()
        {
            gridFlat.DataSource = _flatSource;
            tabReport.SelectedTabPage = tabFlat;
        }

        /// <summary>
        /// Recalculates the categories of the chosen wave, staff and channels when the user has write access,
        /// then shows the report again; false when nothing was recalculated.
        /// </summary>
        internal bool RefreshCathegories()
        {
            // False makes the refresh button handler show NoWriteAccess.
            if (!_hasWriteAccess) return false;
            // The update runs before LoadReport so the pivot shows the recalculated categories.
            DataAccessProvider.UpdateCath(WaveId, Staff, Channel);
            LoadReport();
            return true;
        }

        /// <summary>
        /// The Custom summary of a data field: its sum over the cell's rows as a percentage of its sum over the whole report.
        /// </summary>
        private void pivotGrid_CustomSummary(object sender, PivotGridCustomSummaryEventArgs e)
        {
            // When the source is not a DataTable, CustomValue is left unset.
            var source = pivotGrid.DataSource as DataTable;
            if (source == null) return;
            // The total covers every row of the source, whatever the pivot filters hide; null
            // values count as 0.
            decimal total = source.AsEnumerable().Sum(r => r.IsNull(e.DataField.FieldName) ? 0m : Convert.ToDecimal(r[e.DataField.FieldName]));
            PivotDrillDownDataSource rows = e.CreateDrillDownDataSource();
            decimal part = 0;
            for (int i = 0; i < rows.RowCount; i++)
                part += Convert.ToDecimal(rows[i][e.DataField] ?? 0m);
            // A part of 25 out of a total of 200 gives 12.5. A total of 0 gives null, which leaves
            // the cell empty.
            e.CustomValue = total == 0 ? (object)null : Math.Round(part * 100 / total, 2);
        }

        internal void SetSummaryType(PivotGridField field, PivotSummaryType summaryType)
        {
            field.SummaryType = summaryType;
            // RefreshData recalculates the cells so the new summary type shows.
            pivotGrid.RefreshData();
        }

        private void pivotGrid_CellDoubleClick(object sender, PivotCellEventArgs e)
        {
            // The dialog opens on the field's current type; only OK applies the choice.
            using (var form = new CustomSummaryType(e.DataField.SummaryType))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    SetSummaryType(e.DataField, form.SelectedSummaryType);
            }
        }

        #endregion

        #region IReport

        private PrintableComponentLink CreateLink()
        {
            // The flat grid is printed when its tab is selected, and the pivot otherwise; each
            // call builds a new link.
            var link = new PrintableComponentLink(new PrintingSystem())
            {
                Component = tabReport.SelectedTabPage == tabFlat ? (IPrintable)gridFlat : pivotGrid,
                Landscape = true
            };
            // The document is built here so preview and export both get a ready document.
            link.CreateDocument();
            return link;
        }

        public void ShowPrintPreview()
        {
            CreateLink().ShowPreview();
        }

        public void ExportToXls(string fileName)
        {
            CreateLink().PrintingSystem.ExportToXls(fileName);
        }

        public void ExportToXlsx(string fileName)
        {
            CreateLink().PrintingSystem.ExportToXlsx(fileName);
        }

        #endregion

        #region Buttons

        private void btnShow_Click(object sender, EventArgs e)
        {
            if (SettingsAreValid()) LoadReport();
        }

        private void btnFlat_Click(object sender, EventArgs e)
        {
            if (SettingsAreValid()) LoadFlatReport();
        }

        private void btnRefreshCath_Click(object sender, EventArgs e)
        {
            if (!SettingsAreValid()) return;
            using (var form = new RefreshCathegoriesForm())
            {
                // RefreshCathegories runs only after OK, and a cancel shows no message.
                if (form.ShowDialog(this) == DialogResult.OK && !RefreshCathegories())
                    XtraMessageBox.Show(Resources.NoWriteAccess, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            using (var dialog = new SaveFileDialog { Filter = "Excel 2007 (*.xlsx)|*.xlsx|Excel 97-2003 (*.xls)|*.xls" })
            {
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // FilterIndex counts from 1, so 2 is the xls filter and anything else exports
                // xlsx.
                if (dialog.FilterIndex == 2) ExportToXls(dialog.FileName);
                else ExportToXlsx(dialog.FileName);
            }
        }

        private void btnPrint_Click(object sender, EventArgs e)
        {
            ShowPrintPreview();
        }

        #endregion

        #region Designer code

        private PanelControl pnlSettings;
        private LabelControl lblWave;
        private LabelControl lblStaff;
        private LabelControl lblChannel;
        private ComboBox cmbWave;
        private CheckedComboBoxEdit chkStaff;
        private CheckedComboBoxEdit chkChannel;
        private SimpleButton btnShow;
        private SimpleButton btnFlat;
        private SimpleButton btnRefreshCath;
        private SimpleButton btnExport;
        private SimpleButton btnPrint;
        private XtraTabControl tabReport;
        private XtraTabPage tabPivot;
        private XtraTabPage tabFlat;
        private PivotGridControl pivotGrid;
        private GridControl gridFlat;

        /// <summary>
        /// tabReport is added before pnlSettings so the top panel docks first and the filling tab
        /// control takes the rest. POCCount and Volume are the data fields the Custom summary works
        /// on.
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
            btnShow = new SimpleButton();
            btnFlat = new SimpleButton();
            btnRefreshCath = new SimpleButton();
            btnExport = new SimpleButton();
            btnPrint = new SimpleButton();
            tabReport = new XtraTabControl();
            tabPivot = new XtraTabPage();
            tabFlat = new XtraTabPage();
            pivotGrid = new PivotGridControl();
            gridFlat = new GridControl();
            pivotGrid.BeginInit();
            SuspendLayout();
            // labels and settings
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
            // buttons
            btnShow.Location = new System.Drawing.Point(560, 6);
            btnShow.Size = new System.Drawing.Size(120, 23);
            btnShow.Text = "Сформировать";
            btnShow.Click += btnShow_Click;
            btnFlat.Location = new System.Drawing.Point(560, 34);
            btnFlat.Size = new System.Drawing.Size(120, 23);
            btnFlat.Text = "Плоские данные";
            btnFlat.Click += btnFlat_Click;
            btnRefreshCath.Location = new System.Drawing.Point(690, 6);
            btnRefreshCath.Size = new System.Drawing.Size(140, 23);
            btnRefreshCath.Text = "Обновить категории";
            btnRefreshCath.Click += btnRefreshCath_Click;
            btnExport.Location = new System.Drawing.Point(690, 34);
            btnExport.Size = new System.Drawing.Size(65, 23);
            btnExport.Text = "Экспорт";
            btnExport.Click += btnExport_Click;
            btnPrint.Location = new System.Drawing.Point(765, 34);
            btnPrint.Size = new System.Drawing.Size(65, 23);
            btnPrint.Text = "Печать";
            btnPrint.Click += btnPrint_Click;
            pnlSettings.Dock = DockStyle.Top;
            pnlSettings.Height = 64;
            pnlSettings.Controls.AddRange(new Control[] { lblWave, cmbWave, lblStaff, chkStaff, lblChannel, chkChannel, btnShow, btnFlat, btnRefreshCath, btnExport, btnPrint });
            // pivotGrid
            pivotGrid.Dock = DockStyle.Fill;
            pivotGrid.Fields.AddRange(
                new PivotGridField("M4", PivotArea.RowArea) { Caption = "M4" },
                new PivotGridField("M3", PivotArea.RowArea) { Caption = "M3" },
                new PivotGridField("Cathegory", PivotArea.ColumnArea) { Caption = "Категория" },
                new PivotGridField("Channel", PivotArea.FilterArea) { Caption = "Канал" },
                new PivotGridField("OutletType", PivotArea.FilterArea) { Caption = "Тип ТТ" },
                new PivotGridField("POCCount", PivotArea.DataArea) { Caption = "Кол-во POC" },
                new PivotGridField("Volume", PivotArea.DataArea) { Caption = "Объем, дал" });
            pivotGrid.CustomSummary += pivotGrid_CustomSummary;
            pivotGrid.CellDoubleClick += pivotGrid_CellDoubleClick;
            // gridFlat
            gridFlat.Dock = DockStyle.Fill;
            // tabs
            tabPivot.Text = "Сводные данные";
            tabPivot.Controls.Add(pivotGrid);
            tabFlat.Text = "Плоские данные";
            tabFlat.Controls.Add(gridFlat);
            tabReport.Dock = DockStyle.Fill;
            tabReport.TabPages.Add(tabPivot);
            tabReport.TabPages.Add(tabFlat);
            // AllerelUIControl
            Controls.Add(tabReport);
            Controls.Add(pnlSettings);
            Name = "AllerelUIControl";
            Text = "POC Mapping Data";
            Size = new System.Drawing.Size(900, 500);
            pivotGrid.EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
