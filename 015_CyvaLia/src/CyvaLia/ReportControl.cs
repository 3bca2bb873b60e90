/*
 * Hosts a report as a WinForms control and also runs it as an unattended export. In the
 * interactive path, AllerelUI creates AllerelUIControl and calls ReportInit. ReportInit shows the
 * settings dialog, fetches data through DataProvider and adds a MainTab to tabManager. In the
 * batch path, ReportExporter builds the same control and pre-checks staff nodes on its
 * SettingsForm. It then calls ReportInit(SettingsForm) to fetch data in export mode, and
 * ExportData writes the output file. The _mainTab field, exposed through WasReportLoaded, decides
 * whether export, refresh and layout saving act at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using DevExpress.XtraTab;
using DevExpress.XtraEditors;
using SyraRix.Reports.EquipmentAccounting;
using SyraRix.Reports.EquipmentAccounting.Tabs;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;
using Ixvonex.Reports.BaseReportControl.CommonTabs;
using SyraRix.HostApplication.Core;
using Ixvonex.Reports.DataAccess;

namespace CyvaLia
{    
    /// <summary>
    /// Report control: _mainTab stays null until the first interactive LoadReport, and settingsForm
    /// is kept across reloads so the user's choices persist.
    /// </summary>
    public class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Created with the control; ReportInit(SettingsForm) may replace it with a caller-prepared
        /// form.
        /// </summary>
        private SettingsForm settingsForm = new SettingsForm();
        /// <summary>
        /// Assigned only by the parameterless LoadReport; the export-mode load leaves it untouched.
        /// </summary>
        private MainTab _mainTab;
        private IContainer components;

        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            InitializeComponent();

            // Localizer.Active is a static DevExpress setting, so this switches editor captions
            // for the whole process, not just this control.
            DevExpress.XtraEditors.Controls.Localizer.Active = new RussianEditorsLocalizer();

            SetExportType(Ixvonex.Reports.BaseReportControl.ExportToType.Xls, false);
            SetExportType(Ixvonex.Reports.BaseReportControl.ExportToType.Pdf, false);

            MenuButtonsRendering += new MenuButtonsRenderingHandler(AllerelUIControl_MenuButtonsRendering);

            SettingsFormClick += new MenuClickHandler(AllerelUIControl_SettingsFormClick);
            CustomExport += OnCustomExport;
            RefreshClick += new BaseReportUserControl.MenuClickHandler(AllerelUIControl_RefreshClick);
            // Handlers are attached before RenderMenuButtons, so the MenuButtonsRendering handler
            // already applies to this first render.
            RenderMenuButtons();
        }

        // Метод, вызываемый при загрузке отчета
        public int ReportInit()
        {
            // Returns 0 after the dialog is confirmed and the report loaded, 1 on cancel;
            // exceptions from LoadReport reach the caller (ShowUI catches them).
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                LoadReport();
                return 0;
            }

            return 1;
        }

        /// <summary>
        /// Batch entry point: no dialog is shown, and 1 is returned only when the form is null.
        /// </summary>
        public int ReportInit(SettingsForm sForm)
        {
            if (sForm != null)
            {
                this.settingsForm = sForm;
                // Export-mode load: data is requested but no tab is built, so WasReportLoaded
                // stays false.
                LoadReport(true);

                return 0;
            }

            return 1;
        }

        #region Event Handlers

        // Обработчик выгрузки данных
        void OnCustomExport(object sender, Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs.CustomExportEventArgs customExportEventArgs)
        {
            // With nothing loaded, the event is marked handled and no file path is requested.
            if (WasReportLoaded == false)
            {
                customExportEventArgs.Handled = true;
                return;
            }
            // An empty path (e.g. the user cancelled the file dialog) skips exporting, but the
            // event is still marked handled below.
            string path = SelectFilePath(customExportEventArgs.ExportType);
            if (!String.IsNullOrEmpty(path))
                if (customExportEventArgs.ExportPage != null)
                {
                    // The `as` cast yields null for any page that is not a MainTab.
                    var page = customExportEventArgs.ExportPage as MainTab;
                    try
                    {
                        // StopWait sits in finally so the wait window closes on every outcome;
                        // errors are reported in message boxes and not rethrown.
                        Ixvonex.Reports.Common.WaitWindow.WaitManager.StartWait();
                        page.ExportToXls(path, customExportEventArgs.ExportType);
                    }
                    catch (OutOfMemoryException) { XtraMessageBox.Show("Не хватает памяти: слишком много пользователей или данных", "Ошибка при выгрузке данных", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    catch (Exception) { XtraMessageBox.Show("При выгрузке данных случилась ошибка", "Ошибка при выгрузке данных", MessageBoxButtons.OK, MessageBoxIcon.Error); }
                    finally { Ixvonex.Reports.Common.WaitWindow.WaitManager.StopWait(); }
                }

            customExportEventArgs.Handled = true;
        }

        // Обработчик настроек кнопок меню отчета
        private void AllerelUIControl_MenuButtonsRendering(object sender, BaseReportUserControl.MenuButtonsRenderingEventArgs eventArgs)
        {
            // Leaves only the single-page Export button visible; print buttons and the "all"
            // variants are hidden.
            eventArgs.ShowExportAllBtn = false;
            eventArgs.ShowPrintAllBtn = false;
            eventArgs.ShowPrintBtn = false;
            eventArgs.ShowExportBtn = true;
        }

        // Обработчик при нажатии кнопки Параметры в меню отчета
        private void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            if (settingsForm.ShowDialog() == DialogResult.OK)
            {
                // Saving before LoadReport matters because LoadReport replaces _mainTab and calls
                // RestoreLayout on the new tab's control.
                if (WasReportLoaded)
                    _mainTab.MainControl.SaveLayout();

                LoadReport();
            }
        }

        // Обработчик при нажатии кнопки обновления отчета
        private void AllerelUIControl_RefreshClick(object sender, XtraTabPage selectedPage)
        {
            // Before the first successful load, refresh does nothing.
            if (WasReportLoaded)
            {
                _mainTab.MainControl.SaveLayout();
                LoadReport();
            }
        }

        #endregion

        #region Private Methods

        private void LoadReport()
        {
            // Tabs are cleared before the fetch; if the fetch throws, the tab list stays empty
            // while _mainTab still refers to the previous tab.
            tabManager.TabPages.Clear();

            Ixvonex.Reports.Common.WaitWindow.WaitManager.StartWait();
            try
            {
                var info = settingsForm.GetSettingsData();
                // Settings are read from the form at the moment of loading, so a dialog confirmed
                // just before is reflected.
                var rawData = DataProvider.GetMainReportData(info);

                this._mainTab = new MainTab(info, rawData);
                this._mainTab.MainControl.RestoreLayout();
                tabManager.TabPages.Add(_mainTab);
            }
            finally
            {
                Ixvonex.Reports.Common.WaitWindow.WaitManager.StopWait();
            }
        }

        /// <summary>
        /// Sets IsExportMode on the settings data and discards the value returned by
        /// GetMainReportData; the file is written later by ReportExporter.ExportData through
        /// DataProvider.ExportToFie.
        /// </summary>
        private void LoadReport(bool isExportMode)
        {
            tabManager.TabPages.Clear();

            var info = settingsForm.GetSettingsData();
            info.IsExportMode = isExportMode;
            DataProvider.GetMainReportData(info);
        }

        #endregion

        #region Properties

        /// <summary>
        /// True only after the parameterless LoadReport has built a tab whose MainControl exists.
        /// </summary>
        private bool WasReportLoaded { get { return _mainTab != null && _mainTab.MainControl != null; } }

        #endregion

        #region Public Methods

        public SettingsForm GetSettingsForm()
        {
            return settingsForm;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }

    /// <summary>
    /// MEF export: the host finds this class as an IStartupClass tagged with the ModuleName
    /// metadata.
    /// </summary>
    [Export(typeof(ModularWinApp.Core.Interfaces.IStartupClass))]
    [ExportMetadata("ModuleName", "jalsaLix.dll")]
    public class AllerelUI : ModularWinApp.Core.Interfaces.IStartupClass
    {
        private AllerelUIControl _reportControl;
        private string _reportCaption;

        public System.Windows.Forms.Control ReportControl
        {
            get { return _reportControl; }
        }

        public string ReportCaption
        {
            get { return _reportCaption; }
        }

        public string GetVersion()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }

        /// <summary>
        /// Returns ReportInit's code (0 loaded, 1 cancelled); any exception, including one from the
        /// control's constructor, is shown through ErrorManager and yields 1.
        /// </summary>
        public int ShowUI(int reportId, string reportCaption)
        {
            try
            {
                _reportCaption = reportCaption;
                _reportControl = new AllerelUIControl(reportId);
                return _reportControl.ReportInit();
            }
            catch (Exception ex)
            {
                Ixvonex.Reports.Common.ErrorManager.ShowErrorBox(ex.Message);
            }

            return 1;
        }

        public void CloseUI() { }
        public bool AllowClose() { return true; }
    }

    /// <summary>
    /// Unattended export: callers set staff ids and the export path, then call ExportRun.
    /// </summary>
    public class ReportExporter : IReportExporterExtFor178, IReportExporter
    {
        /// <summary>
        /// The template name Template_178.xlsx in ExportData is fixed and does not follow
        /// SetReportId.
        /// </summary>
        private int _reportId = 178;
        private List<int> _rmIdList = new List<int>();
        private Ixvonex.Reports.BaseReportControl.ExportToType _expType;
        private DateTime _reportDate;
        private string _exportPath;
        private AllerelUIControl lRpt;

        public ReportExporter()
        {
            _reportDate = DateTime.Today;
        }

        public void SetRMsIds(List<int> ids)
        {
            // Appends, so repeated calls accumulate ids and keep duplicates.
            _rmIdList.AddRange(ids);
        }

        public void ExportRun()
        {
            lRpt = new AllerelUIControl(this._reportId);
            SettingsForm settingsForm = lRpt.GetSettingsForm();

            // All nodes are unchecked first, so only the ids in _rmIdList end up selected.
            settingsForm.TStaffing.Nodes.TreeList.UncheckAll();
            foreach (var rmId in _rmIdList)
            {
                // Matches nodes by parsing the StaffID column as int; a non-numeric value makes
                // int.Parse throw.
                var rmNode = settingsForm.TStaffing.Nodes.Where(n => int.Parse(n["StaffID"].ToString()) == rmId).FirstOrDefault();
                rmNode.CheckState = CheckState.Checked;
                settingsForm.TStaffing.On_AfterCheckNode(rmNode);
            }

            // Must come before ExportData, since it makes the export-mode data request.
            lRpt.ReportInit(settingsForm);
            this.ExportData(this._exportPath);

            // The control is disposed, but lRpt keeps the reference until the next ExportRun.
            lRpt.Dispose();
        }

        public void SetExportType(Ixvonex.Reports.BaseReportControl.ExportToType exportType)
        {
            this._expType = exportType;
        }

        public void SetExportMode(Ixvonex.Reports.BaseReportControl.CommonFunctionality.ExportModeEnum exportMode)
        {
            
        }

        public int GetReportId()
        {
            return _reportId;
        }

        public void SetReportId(int reportId)
        {
            _reportId = reportId;
        }

        public string GetExportPath()
        {
            return _exportPath;
        }

        public void SetExportPath(string exportPath)
        {
            this._exportPath = exportPath;
        }

        /// <summary>
        /// The argument is ignored; the stored date (today unless set) is returned.
        /// </summary>
        public DateTime GetReportDate(DateTime reportDate)
        {
            return _reportDate;
        }

        public void SetReportDate(DateTime date)
        {
            _reportDate = date;
        }

        public void SetDsmId(int dsmId)
        {
        }

        public void SetSupervisorId(int svId)
        {
        }

        /// <summary>
        /// Flow: clear old output in the target folder, copy in the template, rename it with
        /// today's date and pass that file to DataProvider.ExportToFie. Without a template,
        /// ExportToFie receives the folder path itself.
        /// </summary>
        private void ExportData(string path)
        { 
            string exePath = AppDomain.CurrentDomain.BaseDirectory;
            var spath = path;
            // Only the top level of the folder is searched, so files in subfolders remain.
            foreach (string file in Directory.GetFiles(spath, "Report_*", SearchOption.TopDirectoryOnly))
                File.Delete(file);
            foreach (string file in Directory.GetFiles(spath, "Template_*", SearchOption.TopDirectoryOnly))
                File.Delete(file);

            if (File.Exists(Path.Combine(exePath, "Template_178.xlsx")))
                File.Copy(Path.Combine(exePath, "Template_178.xlsx"), Path.Combine(spath, "Template_178.xlsx"));

            if (File.Exists(Path.Combine(spath, "Template_178.xlsx")))
            {
                string t = DateTime.Today.ToShortDateString();
                // '.' and '/' in the culture's short date become '_' so the name contains no path
                // separator; other separators are kept.
                t = t.Replace(".", "_");
                t = t.Replace("/", "_");
                string newFileName = Path.Combine(spath, String.Format("Report_{0}.xlsx", t));
                // File.Move fails if the target exists, which the earlier Report_* deletion
                // prevents for today's name.
                File.Move(Path.Combine(spath, "Template_178.xlsx"), newFileName);
                spath = newFileName;
            }

            DataProvider.ExportToFie(spath);
        }
   }
}
