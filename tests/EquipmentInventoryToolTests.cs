/*
 * Drives the equipment inventory module end to end through its settings dialog and its main tab,
 * against the shared test database. Open registers a handler that fills the settings dialog for
 * wave 2 of type 1, with one city, one warehouse and uncounted equipment included, and presses OK.
 * It then starts the module and returns its only tab. The tests read that tab's DataTable, export
 * it, check which columns can be edited and whether the save button shows, and save and reload a
 * status. Tests that switch the login or write rows restore the login, the profile folder and the
 * row in finally blocks, because the Database collection shares that state with other classes.
 */
extern alias EquipmentInventoryTool;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using EquipmentInventoryTool::CyvaLia;
using EquipmentInventoryTool::SyraRix.Reports.EquipmentInventoryTool;
using EquipmentInventoryTool::SyraRix.Reports.EquipmentInventoryTool.Tabs;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EquipmentInventoryTool module (part 016) against the database stand-in: inventory wave 2 ("Волна 2024-1").
    /// </summary>
    [Collection("Database")]
    public class EquipmentInventoryToolTests
    {
        private static void CheckNode(TreeListNodes nodes, string name)
        {
            // Accept visits nodes at every depth, so a city is found however deep it sits; every
            // node whose FieldName equals the name is checked, and nothing happens when none
            // matches.
            nodes.Accept(new TreeListOperationDelegate(n => { if (Equals(n["FieldName"], name)) n.CheckState = CheckState.Checked; }));
        }

        /// <summary>Wave 2, the city Подольск and the warehouse Склад Тула, with the equipment not yet counted.</summary>
        private static void ChooseWave2(SettingsForm form)
        {
            // The wave type is set before the wave because cbWave's list is reloaded for the
            // chosen type, as the first test shows for type 2.
            form.cbWaveType.SelectedValue = 1;
            form.cbWave.SelectedValue = 2;
            form.chkShowNonInvent.Checked = true;
            CheckNode(form.tTerritory.Nodes, "Подольск");
            // FindIndex gives -1 when no row has that name, and SetItemChecked then throws an
            // out-of-range exception, so a renamed warehouse fails the test here.
            form.lbWarehouses.SetItemChecked(form.lbWarehouses.Items.Cast<DataRowView>().ToList().FindIndex(r => (string)r["Name"] == "Склад Тула"), true);
        }

        private static MainTab Open()
        {
            // The handler must be registered before ShowUI, which opens the settings dialog that
            // the handler fills and confirms.
            Forms.WhenShown<SettingsForm>(form => { ChooseWave2(form); form.btnOk.PerformClick(); });
            var ui = new AllerelUI();
            // ShowUI returns 0 once the settings are accepted; the cancel test in the visit
            // inventory tests gets 1.
            Assert.Equal(0, ui.ShowUI(1601, "Инвентаризация оборудования"));
            // Single throws unless the report control holds exactly one tab page, so every caller
            // gets the one MainTab.
            return (MainTab)((BaseReportUserControl)ui.ReportControl).TabControl.TabPages.Cast<object>().Single();
        }

        private static string[] InventNos(MainTab tab)
        {
            // The grid is bound to the DataTable itself, so the rows come back in table order
            // rather than in the view's order.
            return ((DataTable)tab.MainControl.Grid.DataSource).Rows.Cast<DataRow>().Select(r => (string)r["Invent_No"]).ToArray();
        }

        [Fact]
        public void SettingsOfferTheTerritoryTreeStaffInPostAndTheWavesOfTheChosenType()
        {
            using (var form = new SettingsForm())
            {
                // The tree's Nodes collection holds only the roots, so this compares the two top
                // zones and none of their children.
                Assert.Equal(new[] { "Зона Центр", "Зона Юг" }, form.tTerritory.Nodes.Cast<TreeListNode>().Select(n => (string)n["FieldName"]));
                var staff = ((DataTable)form.tStaffing.DataSource).Rows.Cast<DataRow>().Select(r => (string)r["Name"]).ToList();
                Assert.Contains("Орлова О.О.", staff);
                // Волков left his post in 2019; the head of sales is above the tree's levels.
                Assert.DoesNotContain("Волков В.В.", staff);
                Assert.DoesNotContain("Директор по продажам", staff);
                // Setting the type replaces cbWave's DataSource, and the assertion reads that new
                // table.
                form.cbWaveType.SelectedValue = 2;
                Assert.Equal(new[] { "Проверка Тула 2024" }, ((DataTable)form.cbWave.DataSource).Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
            }
        }

        [Fact]
        public void SettingsWithoutAWaveOrAPlaceAreRefused()
        {
            using (var form = new SettingsForm())
            {
                form.cbWaveType.SelectedValue = 1;
                form.cbWave.SelectedValue = 2;
                // CheckSettings returns the error text and would return null for valid settings;
                // here a wave is chosen but no city or warehouse is.
                Assert.Equal("Не выбраны ни города, ни склады", form.CheckSettings());
                // With the wave cleared, the wave message comes back although no place is chosen
                // either, so the wave is checked before the places.
                form.cbWave.SelectedIndex = -1;
                Assert.Equal("Не выбрана волна инвентаризации", form.CheckSettings());
            }
        }

        [Fact]
        public void InventoryOfTheChosenWaveOpensInItsTab()
        {
            MainTab tab = Open();
            Assert.Equal("Инвентаризация: Волна 2024-1", tab.Text);
            // Подольск's outlets, and the returned unit INV-0005 now in the Тула warehouse, not yet counted.
            Assert.Equal(new[] { "INV-0001", "INV-0002", "INV-0005" }, InventNos(tab).OrderBy(n => n));
        }

        [Fact]
        public void StatusColumnShowsTheStatusNames()
        {
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)Open().MainControl.Grid.MainView;
            // The row is looked up through the view by its inventory number because view row
            // indexes follow the view's sorting, not the table's order.
            int row = Enumerable.Range(0, view.RowCount).Single(i => (string)view.GetRowCellValue(i, "Invent_No") == "INV-0001");
            // GetRowCellDisplayText goes through the column's editor, so the stored status value
            // shows as its name.
            Assert.Equal("Найдено", view.GetRowCellDisplayText(row, view.Columns.ColumnByFieldName("InventoryStatus")));
        }

        [Fact]
        public void ExportWritesTheInventoryRows()
        {
            MainTab tab = Open();
            // A GUID name in the temp folder keeps repeated or parallel runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            tab.ExportToXls(file, ExportToType.Xlsx);
            using (var stream = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // LastRowNum is zero-based, hence the +1; every cell of every row, header
                // included, becomes text so the asserts do not depend on column positions.
                var cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).SelectMany(r => r.Cells).Select(c => c.ToString()).ToList();
                Assert.Contains("INV-0005", cells);
                Assert.Contains("SN1001", cells);
            }
            File.Delete(file);
        }

        private static DevExpress.XtraBars.BarItemVisibility SaveButton(MainTab tab)
        {
            // The tab page sits in the report's tab control, which sits in the
            // BaseReportUserControl.
            var control = (BaseReportUserControl)tab.Parent.Parent;
            // btnSave is a private field of BaseReportUserControl, so it is read by reflection
            // from that base type, whatever subclass the control is.
            return ((DevExpress.XtraBars.BarItem)typeof(BaseReportUserControl).GetField("btnSave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control)).Visibility;
        }

        [Fact]
        public void ReadWriteUserCorrectsStatusSerialAndCommentOnly()
        {
            // The stand-in's login "tester" has the right 'RW'.
            var view = (DevExpress.XtraGrid.Views.Grid.GridView)Open().MainControl.Grid.MainView;
            // The tester login may change the status and the found serial number, but the
            // inventory number stays read-only.
            Assert.True(view.Columns["InventoryStatus"].OptionsColumn.AllowEdit);
            Assert.True(view.Columns["Serial_No_Found"].OptionsColumn.AllowEdit);
            Assert.False(view.Columns["Invent_No"].OptionsColumn.AllowEdit);
        }

        /// <summary>The login chosen as with the host's "Connection..."; the profile it saves goes to a temporary folder.</summary>
        private static void Connect(string login)
        {
            // Only the server is taken from the configured connection string, so the switch keeps
            // the same server and changes only the login.
            string server = new System.Data.SqlClient.SqlConnectionStringBuilder(HostConfiguration.DBSqlConnection).DataSource;
            ModularWinApp.HostConnectionSettings.Servers.Add(server); // a known server: the runner's config is not rewritten
            // The test accounts use their login as their password.
            ModularWinApp.HostConnectionSettings.TestConnectionSettings = new SyraRix.HostApplication.Host.Models.ConnectionSettings { ServerName = server, DatabaseName = "LDB", UserName = login, Password = login };
            // The test must succeed, because the following Open is expected to run under this
            // login.
            Assert.True(ModularWinApp.HostConnectionSettings.TestConnection());
        }

        [Fact]
        public void ReadUserChosenWithConnectGetsNoEditingAndNoSaveButtonOnFirstLoad()
        {
            // The current XDG_DATA_HOME is kept for restoring, and a fresh folder receives the
            // profile that Connect saves.
            string xdg = Environment.GetEnvironmentVariable("XDG_DATA_HOME"), profile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", profile);
            Open();
            Connect("guest_user");
            try
            {
                MainTab tab = Open();
                Assert.False(((DevExpress.XtraGrid.Views.Grid.GridView)tab.MainControl.Grid.MainView).Columns["Comment"].OptionsColumn.AllowEdit);
                Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Never, SaveButton(tab));
            }
            finally
            {
                // The tester login is restored before the profile folder is deleted, so later
                // tests in the collection open with editing rights again.
                Connect("tester");
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", xdg);
                Directory.Delete(profile, true);
            }
            // A fresh Open after the restore shows the save button again, so the guest state did
            // not outlast the switch.
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Always, SaveButton(Open()));
        }

        [Fact]
        public void ExportToRtfWritesTheRowsAsAnRtfTable()
        {
            MainTab tab = Open();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".rtf");
            // ExportToXls takes the format as its second argument, so the same call writes RTF.
            tab.ExportToXls(file, ExportToType.Rtf);
            string rtf = File.ReadAllText(file);
            File.Delete(file);
            Assert.StartsWith(@"{\rtf1", rtf);
            Assert.Contains(@"\trowd", rtf);
            // \trowd starts an RTF table row and \cell ends a cell, so the inventory number must
            // stand alone in a table cell.
            Assert.Contains(@" INV-0005\cell ", rtf);
        }

        [Fact]
        public void SavedStatusIsLoadedAgain()
        {
            MainTab tab = Open();
            DataRow row = ((DataTable)tab.MainControl.Grid.DataSource).Rows.Cast<DataRow>().Single(r => (string)r["Invent_No"] == "INV-0005");
            // A freshly loaded tab has no pending changes; editing the DataRow directly must clear
            // this flag, as the next assertion checks.
            Assert.True(tab.IsDataSaved);
            row["InventoryStatus"] = (byte)4;
            row["Comment"] = "На складе";
            Assert.False(tab.IsDataSaved);
            try
            {
                tab.SaveChanges();
                Assert.True(tab.IsDataSaved);
                // A new Open loads from the database again, so the values come back only if
                // SaveChanges wrote them.
                MainTab reloaded = Open();
                DataRow saved = ((DataTable)reloaded.MainControl.Grid.DataSource).Rows.Cast<DataRow>().Single(r => (string)r["Invent_No"] == "INV-0005");
                Assert.Equal(4, Convert.ToInt32(saved["InventoryStatus"]));
                Assert.Equal("На складе", saved["Comment"]);
            }
            finally
            {
                // The result row with ID 16 is reset to uncounted, with no comment, date or
                // mapping, whatever the asserts did, so other tests see the seeded values.
                DataAccessLayer.ExecuteNonQuery("UPDATE POS_InventoryResult SET InventoryStatus = 0, Comment = NULL, InventoryDate = NULL, Mapped = 0 WHERE ID = 16");
            }
        }
    }
}
