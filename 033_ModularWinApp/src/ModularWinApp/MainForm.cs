/*
 * Host window that turns the modules found in the modules folder into ribbon buttons and shows
 * each opened report as a tab. Buttons come from the database report list, matched to module files
 * by name. A click creates the module, checks its version with the update service and asks it to
 * build its UI; on success the module's control is docked into a new tab. _openReports pairs each
 * tab with its module, so closing a tab or the window asks the module first, and a connection
 * change rebuilds the buttons.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraTab;
using Ixvonex.Reports.DataAccess;
using ModularWinApp.Core.Interfaces;
using ModularWinApp.VisualComponents;
using SyraRix.HostApplication.Host.UpdateService;
using SyraRix.HostApplication.Host.Utils;

namespace ModularWinApp
{
    /// <summary>
    /// Host window: the ribbon lists the report modules, each opened report is a tab.
    /// </summary>
    public class MainForm : XtraForm
    {
        private readonly AllerelRibbonControl _ribbon = new AllerelRibbonControl();
        private readonly RibbonPageGroup _modulesGroup = new RibbonPageGroup("Reports");
        private readonly BarStaticItem _connectionItem = new BarStaticItem();
        // The status line sits below the tabs: a long caption in the ribbon would push "Connection..." past the window's edge.
        private readonly ToolStripStatusLabel _statusItem = new ToolStripStatusLabel { Spring = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly XtraTabControl _tabs = new XtraTabControl { Dock = DockStyle.Fill };
        /// <summary>
        /// Holds one entry per open tab; CloseReport removes the entry together with the tab.
        /// </summary>
        private readonly Dictionary<XtraTabPage, IStartupClass> _openReports = new Dictionary<XtraTabPage, IStartupClass>();
        private readonly UpdateServiceSoap _updateService = new UpdateServiceSoapClient();
        private ModuleCatalog _catalog;

        public MainForm()
        {
            Text = "Reporting";
            Width = 1100;
            Height = 760;
            StartPosition = FormStartPosition.CenterScreen;

            var closeItem = new BarButtonItem { Caption = "Close report" };
            closeItem.ItemClick += (sender, e) => CloseReport(_tabs.SelectedTabPage);
            var reportGroup = new RibbonPageGroup("Report");
            reportGroup.ItemLinks.Add(closeItem);

            var settingsItem = new BarButtonItem { Caption = "Connection..." };
            settingsItem.ItemClick += (sender, e) => ChangeConnection();
            var connectionGroup = new RibbonPageGroup("Connection") { Tag = "AlignRight" };
            connectionGroup.ItemLinks.Add(_connectionItem);
            connectionGroup.ItemLinks.Add(settingsItem);

            var page = new RibbonPage("Home");
            page.Groups.Add(_modulesGroup);
            page.Groups.Add(reportGroup);
            page.Groups.Add(connectionGroup);
            _ribbon.Pages.Add(page);
            var statusBar = new StatusStrip { ShowItemToolTips = true };
            statusBar.Items.Add(_statusItem);

            // The Fill-docked tabs are added before the ribbon and status bar, so the edge-docked
            // controls take their space first and the tabs get what remains.
            Controls.Add(_tabs);
            Controls.Add(_ribbon);
            Controls.Add(statusBar);

            // ShowConnection reads ActiveConnectionSettings without a null check, so active
            // settings must exist before the form is built.
            ShowConnection();
            LoadModules();
        }

        private void ShowConnection()
        {
            _connectionItem.Caption = HostConnectionSettings.ActiveConnectionSettings.ServerName + " / " + HostConnectionSettings.ActiveConnectionSettings.DatabaseName;
        }

        /// <summary>
        /// One button per report that the report list gives for a found module; a module the list does not name gets one button with report id 0.
        /// </summary>
        private void LoadModules()
        {
            // The catalog is rebuilt on every call, so after a connection change the modules
            // folder under the program's directory is searched again.
            _catalog = new ModuleCatalog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ModuleCatalog.ModulesDirectory));
            DataTable reports = ReadReportList();

            _modulesGroup.ItemLinks.Clear();
            foreach (string moduleName in _catalog.ModuleNames)
            {
                // This selects the rows whose ObjectLibrary equals the module file name, ignoring
                // case; with no report list every module gets an empty match. For example, two
                // matching rows give two buttons for the same module, each with its own Object_ID.
                List<DataRow> rows = reports == null ? new List<DataRow>()
                    : reports.Rows.Cast<DataRow>().Where(row => string.Equals(Convert.ToString(row["ObjectLibrary"]), moduleName, StringComparison.OrdinalIgnoreCase)).ToList();
                if (rows.Count == 0)
                {
                    // The caption is the file name without extension, so a module file Sales.dll
                    // with no matching row shows as Sales.
                    AddReportItem(moduleName, 0, Path.GetFileNameWithoutExtension(moduleName));
                }
                foreach (DataRow row in rows)
                {
                    AddReportItem(moduleName, Convert.ToInt32(row["Object_ID"]), Convert.ToString(row["ObjectName"]));
                }
            }

            // Counts the modules found; load errors are added to the text and listed one per line
            // in the tooltip.
            _statusItem.Text = _catalog.ModuleNames.Count + " modules";
            if (_catalog.LoadErrors.Count > 0)
            {
                _statusItem.Text += ", not loaded: " + _catalog.LoadErrors.Count;
                _statusItem.ToolTipText = string.Join(Environment.NewLine, _catalog.LoadErrors);
            }
        }

        private static DataTable ReadReportList()
        {
            try
            {
                DataSet reports = AdminReportProvider.GetReportsList();
                // An empty DataSet is treated like a failed read.
                return reports.Tables.Count > 0 ? reports.Tables[0] : null;
            }
            catch (Exception)
            {
                // Without the report list every module is offered once, under its own name.
                return null;
            }
        }

        private void AddReportItem(string moduleName, int reportId, string caption)
        {
            var item = new BarButtonItem { Caption = caption, Name = moduleName };
            item.ItemClick += (sender, e) => OpenReport(moduleName, reportId, caption);
            _modulesGroup.ItemLinks.Add(item);
        }

        private void OpenReport(string moduleName, int reportId, string caption)
        {
            // The module is created before the version check because the request carries
            // module.GetVersion().
            IStartupClass module = _catalog.CreateModule(moduleName);

            // The update server's folder of published modules (App.config "UpdateServerModules", relative to the program's folder).
            FileVersionResponse version = _updateService.GetModuleVersionWithPath(
                new GetModuleRequest { ModuleName = moduleName, Version = module.GetVersion() },
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["UpdateServerModules"] ?? "UpdateServer"));
            // The status line shows the service's error message when there is one, otherwise the
            // module name, its local version and the returned status. A newer server version also
            // raises a message box, but the report still opens.
            _statusItem.Text = version.ErrorMessage ?? moduleName + " " + module.GetVersion() + ": " + version.Status;
            if (version.ErrorMessage == null && version.Status == VersionStatus.CurrentVersionIsLess)
            {
                MessageBox.Show(this, "The server has a newer version " + version.Version + " of " + moduleName + ".", Text);
            }

            // A non-zero result means the module did not build its UI: no tab is added and the
            // instance is not kept.
            if (module.ShowUI(reportId, caption) != 0)
            {
                return;
            }

            var page = new XtraTabPage { Text = module.ReportCaption ?? caption };
            module.ReportControl.Dock = DockStyle.Fill;
            page.Controls.Add(module.ReportControl);
            _openReports.Add(page, module);
            _tabs.TabPages.Add(page);
            _tabs.SelectedTabPage = page;
        }

        private bool CloseReport(XtraTabPage page)
        {
            IStartupClass module;
            // Nothing to close counts as success, so OnFormClosing and the Close report button
            // carry on for a null or untracked page.
            if (page == null || !_openReports.TryGetValue(page, out module))
            {
                return true;
            }
            // A module may refuse; the tab then stays open, and false tells OnFormClosing to
            // cancel.
            if (!module.AllowClose())
            {
                return false;
            }
            module.CloseUI();
            _openReports.Remove(page);
            _tabs.TabPages.Remove(page);
            // Disposing the page also disposes the module's control docked inside it.
            page.Dispose();
            return true;
        }

        private void ChangeConnection()
        {
            using (var connectionForm = new ConnectionSettingsForm())
            {
                if (connectionForm.ShowDialog(this) == DialogResult.OK)
                {
                    ShowConnection();
                    // This runs only on OK: the caption and module buttons are rebuilt, and tabs
                    // already open stay as they are.
                    LoadModules();
                }
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // ToList copies the keys because CloseReport removes entries while looping. Closing
            // stops at the first module that refuses; reports closed before it stay closed.
            foreach (XtraTabPage page in _openReports.Keys.ToList())
            {
                if (!CloseReport(page))
                {
                    e.Cancel = true;
                    break;
                }
            }
            base.OnFormClosing(e);
        }
    }
}
