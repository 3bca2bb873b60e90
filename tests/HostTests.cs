/*
 * Checks the host application's connection settings and its module catalog. Each test gets a fresh
 * profile folder through XDG_DATA_HOME, plus a local listener that accepts and immediately closes
 * connections, so a connection test against it fails without a real SQL Server. The settings tests
 * run the host's static settings in a separate AppDomain with their own App.config. They reach
 * that domain through HostSettingsProbe, a MarshalByRefObject, so its calls run inside that
 * domain. The catalog test compiles a module at run time, and the tab test drives MainForm's
 * private tab state by reflection; Dispose unloads the domains, stops the listener and restores
 * the environment.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Serialization;
using DevExpress.XtraTab;
using Ixvonex.Reports.DataAccess;
using Microsoft.CSharp;
using ModularWinApp;
using ModularWinApp.Core.Interfaces;
using SyraRix.HostApplication.Host.Models;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The host's connection settings (App.config, the saved profile) and its module catalog.
    /// </summary>
    public class HostTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own profile folder.
        /// </summary>
        private readonly string _profileRoot = Path.Combine(Path.GetTempPath(), "HostTests-" + Guid.NewGuid().ToString("N"));
        private readonly string _savedXdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
        private readonly List<AppDomain> _domains = new List<AppDomain>();
        /// <summary>
        /// Port 0 lets the system choose a free port, which WrongServer reads back from
        /// LocalEndpoint after Start.
        /// </summary>
        private readonly TcpListener _wrongServer = new TcpListener(IPAddress.Loopback, 0);

        public HostTests()
        {
            // The profile (LocalApplicationData) goes to a fresh folder; Mono takes it from XDG_DATA_HOME.
            Directory.CreateDirectory(_profileRoot);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _profileRoot);
            // A server that is no SQL Server: it accepts and closes every connection.
            _wrongServer.Start();
            // Only one accept is pending at a time; CloseConnection queues the next, so every
            // connection attempt is accepted and closed.
            _wrongServer.BeginAcceptSocket(CloseConnection, null);
        }

        public void Dispose()
        {
            // The domains are unloaded before the folder holding their config file is deleted.
            _domains.ForEach(AppDomain.Unload);
            _wrongServer.Stop();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", _savedXdg);
            Directory.Delete(_profileRoot, true);
        }

        private void CloseConnection(IAsyncResult result)
        {
            try
            {
                // Once Stop closes the listener, EndAcceptSocket or BeginAcceptSocket throws
                // ObjectDisposedException, and the catch ends the loop quietly.
                _wrongServer.EndAcceptSocket(result).Close();
                _wrongServer.BeginAcceptSocket(CloseConnection, null);
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private string WrongServer
        {
            // The "host,port" form is how a SQL Server data source names a TCP port.
            get { return "127.0.0.1," + ((IPEndPoint)_wrongServer.LocalEndpoint).Port; }
        }

        /// <summary>
        /// Runs the host's settings code in its own application domain, with the given App.config and fresh static state.
        /// </summary>
        private HostSettingsProbe CreateHost(string appSettings)
        {
            string configFile = Path.Combine(_profileRoot, "ModularWinApp.exe.config");
            // The appSettings text is placed into the XML unescaped, so callers pass well-formed
            // add elements.
            File.WriteAllText(configFile, "<?xml version=\"1.0\"?><configuration><appSettings>" + appSettings + "</appSettings></configuration>");
            // ApplicationBase is the test folder, so the new domain loads the same assemblies, and
            // ConfigurationFile makes the written file its App.config; its static classes start
            // unset.
            AppDomain domain = AppDomain.CreateDomain("host" + Guid.NewGuid().ToString("N"), null, new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(typeof(HostTests).Assembly.Location),
                ConfigurationFile = configFile
            });
            _domains.Add(domain);
            // The probe is created inside the new domain and returned as a proxy, so every call on
            // it runs there against that domain's statics.
            return (HostSettingsProbe)domain.CreateInstanceAndUnwrap(typeof(HostSettingsProbe).Assembly.FullName, typeof(HostSettingsProbe).FullName);
        }

        [Fact]
        public void WithoutProfileTheAppConfigDefaultsAreTriedAndAFailedTestKeepsTheConnectionString()
        {
            HostSettingsProbe host = CreateHost("<add key=\"DataSource\" value=\"" + WrongServer + "\"/><add key=\"InitialCatalog\" value=\"SalesWorks\"/>"
                + "<add key=\"IntegratedSecurity\" value=\"false\"/><add key=\"UserId\" value=\"reports\"/><add key=\"Password\" value=\"secret\"/>");

            // With no profile and no active settings, the App.config values are tried; the failed
            // test leaves the active settings and the passed connection string in place.
            Assert.False(host.TestConnection(_profileRoot, null, "Data Source=old;Initial Catalog=LDB"));

            Assert.Equal(WrongServer, host.TestSettings.ServerName);
            Assert.Equal("reports", host.ActiveSettings.UserName);
            Assert.Contains("Password=secret", host.ActiveSettings.ConnectionString);
            Assert.Equal("Data Source=old;Initial Catalog=LDB", host.DBSqlConnection);
            // A failed test saves no profile, so the folder under the XDG root stays without the
            // settings file.
            Assert.False(File.Exists(Path.Combine(_profileRoot, "SyraRix", "CyvaLia", "ConnectionSettings.xml")));
        }

        [Fact]
        public void TheSavedProfileGoesBeforeTheAppConfig()
        {
            // App.config points at port 1, so a test that reaches WrongServer shows that the saved
            // profile was used.
            HostSettingsProbe host = CreateHost("<add key=\"DataSource\" value=\"127.0.0.1,1\"/><add key=\"InitialCatalog\" value=\"SalesWorks\"/><add key=\"IntegratedSecurity\" value=\"false\"/>");
            string directory = Path.Combine(_profileRoot, "SyraRix", "CyvaLia");
            Directory.CreateDirectory(directory);
            var saved = new ConnectionSettings { ServerName = WrongServer, DatabaseName = "LDB", UserName = "profile", Password = "p" };
            using (var stream = File.Create(Path.Combine(directory, "ConnectionSettings.xml")))
            {
                new XmlSerializer(typeof(ConnectionSettings)).Serialize(stream, saved);
            }
            var active = new ConnectionSettings { ServerName = "active", DatabaseName = "SalesWorks" };

            // The profile's settings are tested and fail, while the given active settings and
            // connection string stay unchanged.
            Assert.False(host.TestConnection(_profileRoot, active, "Data Source=active;Initial Catalog=SalesWorks"));

            Assert.Equal(WrongServer, host.TestSettings.ServerName);
            Assert.Equal("profile", host.TestSettings.UserName);
            Assert.Equal("active", host.ActiveSettings.ServerName);
            Assert.Equal("Data Source=active;Initial Catalog=SalesWorks", host.DBSqlConnection);
        }

        [Fact]
        public void TheCatalogFindsModulesByContractAndNameAndSkipsFilesThatDoNotLoad()
        {
            string modules = Path.Combine(_profileRoot, ModuleCatalog.ModulesDirectory);
            Directory.CreateDirectory(modules);
            // A text file with a .dll name cannot load as an assembly and must be reported rather
            // than stop the scan.
            File.WriteAllText(Path.Combine(modules, "Broken.dll"), "no assembly");
            var parameters = new CompilerParameters(new[]
            {
                typeof(IStartupClass).Assembly.Location,
                typeof(System.ComponentModel.Component).Assembly.Location,
                typeof(System.ComponentModel.Composition.ExportAttribute).Assembly.Location,
                typeof(System.Windows.Forms.Control).Assembly.Location
            }, Path.Combine(modules, "HostTestModule.dll"));
            // The source has one class exported as IStartupClass with ModuleName metadata and one
            // unexported class that the catalog must not list.
            CompilerResults compiled = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, @"
                using System.ComponentModel.Composition;
                using System.Windows.Forms;
                using ModularWinApp.Core.Interfaces;
                [Export(typeof(IStartupClass)), ExportMetadata(""ModuleName"", ""HostTestModule.dll"")]
                public class StartupClass : IStartupClass
                {
                    private int _reportId;
                    public Control ReportControl { get { return null; } }
                    public string ReportCaption { get { return ""Test "" + _reportId; } }
                    public int ShowUI(int reportId, string reportCaption) { _reportId = reportId; return 0; }
                    public void CloseUI() { }
                    public bool AllowClose() { return true; }
                    public string GetVersion() { return ""1.0.0.0""; }
                }
                public class NotExported { }");
            Assert.Empty(compiled.Errors);

            var catalog = new ModuleCatalog(modules);

            Assert.Equal(new[] { "HostTestModule.dll" }, catalog.ModuleNames);
            Assert.Single(catalog.LoadErrors);
            // The only load error names the broken file first.
            Assert.StartsWith("Broken.dll", catalog.LoadErrors[0]);
            IStartupClass first = catalog.CreateModule("HostTestModule.dll");
            Assert.Equal(0, first.ShowUI(7, "Test"));
            Assert.Equal("Test 7", first.ReportCaption);
            // CreateModule builds a new instance on each call, even for the same module name.
            Assert.NotSame(first, catalog.CreateModule("HostTestModule.dll"));
        }

        /// <summary>
        /// A minimal report whose control is a plain UserControl, used to fill MainForm's tabs
        /// without loading a module.
        /// </summary>
        private class OpenReport : IStartupClass
        {
            public System.Windows.Forms.Control ReportControl { get; } = new System.Windows.Forms.UserControl();
            public string ReportCaption { get { return "Report"; } }
            public int ShowUI(int reportId, string reportCaption) { return 0; }
            public void CloseUI() { }
            public bool AllowClose() { return true; }
            public string GetVersion() { return "1.0.0.0"; }
        }

        [Fact]
        public void ReportTabsReloadAndCloseAfterAGridCellWasClickedAndAMessageShown()
        {
            HostConnectionSettings.ActiveConnectionSettings = new ConnectionSettings { ServerName = WrongServer, DatabaseName = "LDB" };
            using (var host = new MainForm())
            {
                var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                var tabs = (XtraTabControl)typeof(MainForm).GetField("_tabs", flags).GetValue(host);
                // The tab control and the map from page to report are private to MainForm; the
                // test adds its entries to both directly.
                var reports = (Dictionary<XtraTabPage, IStartupClass>)typeof(MainForm).GetField("_openReports", flags).GetValue(host);
                host.Show();
                var pages = new List<XtraTabPage>();
                var reportTabs = new List<XtraTabControl>();
                for (int i = 0; i < 3; i++)
                {
                    // A report control whose own tab control shows a grid, as the modules' controls do.
                    var report = new OpenReport();
                    var rows = new System.Data.DataTable();
                    rows.Columns.Add("Name");
                    rows.Rows.Add("a");
                    rows.Rows.Add("b");
                    var reportPage = new XtraTabPage();
                    reportPage.Controls.Add(new System.Windows.Forms.DataGridView { DataSource = rows, Dock = System.Windows.Forms.DockStyle.Fill });
                    reportTabs.Add(new XtraTabControl { Dock = System.Windows.Forms.DockStyle.Fill });
                    reportTabs[i].TabPages.Add(reportPage);
                    report.ReportControl.Controls.Add(reportTabs[i]);
                    var page = new XtraTabPage { Text = "Report " + i };
                    page.Controls.Add(report.ReportControl);
                    reports.Add(page, report);
                    tabs.TabPages.Add(page);
                    pages.Add(page);
                }
                tabs.SelectedTabPage = pages[2];
                System.Windows.Forms.Application.DoEvents();
                var grid = (System.Windows.Forms.DataGridView)reportTabs[2].TabPages[0].Controls[0];
                grid.Focus();
                // The third report is selected and a cell in its grid made current, so focus sits
                // deep inside that page's nested controls.
                grid.CurrentCell = grid[0, 1];

                // The module reloads its report: its tab pages are cleared and built again.
                reportTabs[2].TabPages.Clear();
                System.Windows.Forms.Application.DoEvents();
                reportTabs[2].TabPages.Add(new XtraTabPage());
                // A message box takes the focus and gives it back.
                using (var message = new System.Windows.Forms.Form())
                {
                    message.Show();
                    System.Windows.Forms.Application.DoEvents();
                }
                System.Windows.Forms.Application.DoEvents();

                // Closing in the order 2, 0, 1 covers the selected page first, then the first
                // page, then the last one left.
                foreach (int i in new[] { 2, 0, 1 })
                {
                    Assert.True((bool)typeof(MainForm).GetMethod("CloseReport", flags).Invoke(host, new object[] { pages[i] }));
                    System.Windows.Forms.Application.DoEvents();
                    // After each close, the host shows exactly the pages still in _openReports, in
                    // their original order.
                    Assert.Equal(pages.Where(p => reports.ContainsKey(p)).ToArray(), tabs.TabPages.ToArray());
                    // The selection is null once no page is left; otherwise it is one of the
                    // remaining pages.
                    Assert.True(tabs.TabPages.Count == 0 ? tabs.SelectedTabPage == null : tabs.TabPages.Contains(tabs.SelectedTabPage));
                }
            }
        }
    }

    /// <summary>
    /// The host's static connection settings, reached from the test's domain.
    /// </summary>
    public class HostSettingsProbe : MarshalByRefObject
    {
        public bool TestConnection(string profileRoot, ConnectionSettings active, string dbSqlConnection)
        {
            // Each domain has its own static fields, so the host's statics are set here, inside
            // the probe's domain, before the test runs.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", profileRoot);
            HostConnectionSettings.ActiveConnectionSettings = active;
            HostConfiguration.DBSqlConnection = dbSqlConnection;
            return HostConnectionSettings.TestConnection();
        }

        public ConnectionSettings ActiveSettings
        {
            get { return HostConnectionSettings.ActiveConnectionSettings; }
        }

        public ConnectionSettings TestSettings
        {
            get { return HostConnectionSettings.TestConnectionSettings; }
        }

        public string DBSqlConnection
        {
            get { return HostConfiguration.DBSqlConnection; }
        }
    }
}
