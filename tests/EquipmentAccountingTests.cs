/*
 * Drives the equipment accounting module through its settings dialog, report UI, data provider,
 * file exports and template exporter against the test database, and checks which units and ids
 * come out for given choices. The dialog is reached through Forms.WhenShown, which must be armed
 * before ShowUI because ShowDialog blocks. Its action then runs from a timer on the dialog's
 * message loop. Node and Check find and tick tree nodes, and InventNos reduces a result to sorted
 * unit numbers. Tests in the Database collection do not run in parallel with one another.
 */
extern alias EquipmentAccounting;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EquipmentAccounting::CyvaLia;
using DevExpress.XtraTreeList.Nodes;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using NPOI.XSSF.UserModel;
using EquipmentAccounting::SyraRix.Reports.EquipmentAccounting;
using EquipmentAccounting::SyraRix.Reports.EquipmentAccounting.Tabs;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EquipmentAccounting module (parts 014, 015) against the database stand-in, which is a local
    /// database (LDB) unless a test connects to another catalog.
    /// </summary>
    [Collection("Database")]
    public class EquipmentAccountingTests
    {
        /// <summary>Runs the action on the settings dialog once ShowDialog has shown it.</summary>
        private static void WhenSettingsShown(Action<SettingsForm> action)
        {
            Forms.WhenShown(action);
        }

        /// <summary>
        /// Visits every node and compares the given field by object equality. When several nodes
        /// match, the last one visited wins; when none does, null comes back.
        /// </summary>
        private static TreeListNode Node(CheckTree tree, string name, string nameField)
        {
            TreeListNode found = null;
            tree.Nodes.Accept(new DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationDelegate(n => { if (Equals(n[nameField], name)) found = n; }));
            return found;
        }

        /// <summary>Checks the node's box as a click does.</summary>
        private static void Check(CheckTree tree, TreeListNode node)
        {
            Func<TreeNodeCollection, TreeNode> find = null;
            // Depth-first search: each WinForms TreeNode maps to itself when its Tag is the wanted
            // TreeListNode, otherwise to the result of searching its children. FirstOrDefault
            // stops at the first hit; find is declared beforehand so that the lambda can call
            // itself.
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Tag == node ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            // The CheckTree is searched as a TreeView. If no TreeNode carries the node, find
            // returns null and setting Checked throws NullReferenceException.
            find(((TreeView)tree).Nodes).Checked = true;
        }

        private static DataTable Open(Action<SettingsForm> settings)
        {
            // The queued action applies the caller's choices and confirms with OK, so ShowUI
            // builds the report at once.
            WhenSettingsShown(form => { settings(form); form.btnOk.PerformClick(); });
            var ui = new AllerelUI();
            // ShowUI returns 0 once the settings are confirmed; after Cancel it returns 1.
            Assert.Equal(0, ui.ShowUI(178, "Учет оборудования"));
            // The report lands on the first tab page as a MainTab, whose grid is bound directly to
            // the returned DataTable.
            var tab = (MainTab)((AllerelUIControl)ui.ReportControl).TabControl.TabPages[0];
            return (DataTable)tab.MainControl.Grid.DataSource;
        }

        [Fact]
        public void SettingsLoadTheTerritoryDistributorCustomerAndStaffTrees()
        {
            // The trees are checked without the form ever being shown, so SettingsForm has already
            // filled them when it is constructed.
            using (var form = new SettingsForm())
            {
                Assert.Equal("Россия", form.TTerritory.Nodes[0]["FieldName"]);
                Assert.Equal("Краснодарский край", Node(form.TDistributors, "ООО Кубань-Трейд", "FieldName").ParentNode["FieldName"]);
                // Customers from the region level down; the local database leaves out Люберцы, which has no customers.
                Assert.Equal(new[] { "Краснодарский край", "Московская обл.", "Тульская обл." }, form.TPoses.Nodes.Cast<TreeListNode>().Select(n => (string)n["GeographyName"]).OrderBy(n => n));
                Assert.Null(Node(form.TPoses, "Люберцы", "GeographyName"));
                // Staff from the RMs down (the head is left out); the local tree has only staff still in their posts.
                Assert.Equal(new[] { "Иванов И.И. (RM Центр)", "Петров П.П. (RM Юг)" }, form.TStaffing.Nodes.Cast<TreeListNode>().Select(n => (string)n["Name"]).OrderBy(n => n));
                Assert.Null(Node(form.TStaffing, "Волков В.В.", "Name"));
            }
        }

        [Fact]
        public void CheckedTerritoryAndStaffBranchesGiveTheirCustomersAndMerchandisers()
        {
            using (var form = new SettingsForm())
            {
                // One region, one staff branch and one distributor are ticked, and GetSettingsData
                // turns these ticks into customer, staff and warehouse ids.
                Check(form.TTerritory, Node(form.TTerritory, "Тульская обл.", "FieldName"));
                Check(form.TStaffing, form.TStaffing.Nodes.Cast<TreeListNode>().Single(n => (string)n["Name"] == "Иванов И.И. (RM Центр)"));
                Check(form.TDistributors, Node(form.TDistributors, "ООО Кубань-Трейд", "FieldName"));

                ReportInfo info = form.GetSettingsData();
                // The ids are sorted before comparing, so the order in which they are gathered
                // does not matter.
                Assert.Equal(new[] { 5004, 5005 }, info.PosIds.OrderBy(i => i));
                Assert.Equal(new[] { 1001, 1003 }, info.StaffingsIds.OrderBy(i => i));
                Assert.Equal(new[] { 603 }, info.WarehousesIds);
                // A parent with some children checked is indeterminate.
                Assert.Equal(CheckState.Indeterminate, Node(form.TTerritory, "Зона Центр", "FieldName").CheckState);
            }
        }

        [Fact]
        public void ReportShowsTheEquipmentOfTheChosenDistributorOnTheEndDate()
        {
            DataTable rows = Open(form =>
            {
                // Each report test fixes the end date, because where each unit stands depends on
                // that day.
                form.dateTo.Value = new DateTime(2020, 6, 30);
                Check(form.TDistributors, Node(form.TDistributors, "ООО Подмосковье-Дистрибуция", "FieldName"));
            });

            Assert.Equal(new[] { "INV-0001", "INV-0002", "INV-0003" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Invent_No"]).OrderBy(n => n));
            // A unit back in a warehouse has no outlet name, but it still reports the warehouse it
            // stands in.
            DataRow returned = rows.Rows.Cast<DataRow>().Single(r => (string)r["Invent_No"] == "INV-0003");
            Assert.Equal(DBNull.Value, returned["OLName"]);
            Assert.Equal("Склад Подольск", returned["WarehouseName"]);
            Assert.Equal("Орлова О.О.", rows.Rows.Cast<DataRow>().Single(r => (string)r["Invent_No"] == "INV-0001")["MerchName"]);
        }

        private static string InventNos(DataTable rows)
        {
            // Substring(7) drops the INV-000 prefix, so INV-0004 becomes 4. The numbers are then
            // sorted and comma-joined to match the expected strings.
            return string.Join(",", rows.Rows.Cast<DataRow>().Select(r => ((string)r["Invent_No"]).Substring(7)).OrderBy(n => n));
        }

        // On 30.06.2020 units 1, 2, 4 and 6 stand at customers; 3, 5, 7 and 8 in warehouses.
        [Theory]
        [InlineData("tWarehouses", "FieldName", "Склад Тула", "4,5,8")]
        [InlineData("tModels", "Name", "Кега-охладитель", "3,6")]
        [InlineData("tBrands", "Name", "Жигулевское", "1,4,7")]
        [InlineData("tManufacturers", "Name", "Lindr", "3,6")]
        [InlineData("tTechConditions", "Name", "Требует ремонта", "3,5")]
        [InlineData("tStatuses", "Name", "На складе", "3,5,7,8")]
        public void CheckedListItemNarrowsTheReport(string tree, string nameField, string name, string expected)
        {
            // Each case ticks one item of one list and expects only the units, out of the eight
            // described above, that match it.
            DataTable rows = Open(form =>
            {
                form.dateTo.Value = new DateTime(2020, 6, 30);
                // The trees are non-public instance fields, read by reflection under the name
                // given in the InlineData. A wrong name makes GetField return null, and the
                // GetValue call then throws.
                var list = (CheckTree)typeof(SettingsForm).GetField(tree, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
                Check(list, Node(list, name, nameField));
            });
            Assert.Equal(expected, InventNos(rows));
        }

        // Production years, repairs' recovery, invoice, reservation, contract, set-up and return dates.
        [Theory]
        [InlineData(0, "2018-01-01", "2020-12-31", "4,6,8")]
        [InlineData(1, "2019-08-01", "2019-12-31", "1,5")]
        [InlineData(2, "2018-01-01", "2018-12-31", "1,2,4,5")]
        [InlineData(3, "2019-01-01", "2019-12-31", "4,6")]
        [InlineData(4, "2018-01-01", "2018-06-30", "1,2")]
        [InlineData(5, "2019-01-01", "2019-06-30", "4")]
        [InlineData(6, "2020-01-01", null, "5")]
        public void DateRangeNarrowsTheReport(int range, string from, string to, string expected)
        {
            DataTable rows = Open(form =>
            {
                form.dateTo.Value = new DateTime(2020, 6, 30);
                // range indexes rangeFrom and rangeTo in the order of the comment above. A bound
                // counts only when its picker is checked, and a null upper bound leaves the range
                // open, as in the last case.
                form.rangeFrom[range].Checked = true;
                form.rangeFrom[range].Value = DateTime.Parse(from);
                if (to != null)
                {
                    form.rangeTo[range].Checked = true;
                    form.rangeTo[range].Value = DateTime.Parse(to);
                }
            });
            Assert.Equal(expected, InventNos(rows));
        }

        [Fact]
        public void TransitionsShowTheEquipmentSetUpOrReturnedInThePeriod()
        {
            DataTable rows = Open(form =>
            {
                // Checking dateFrom gives the report a start and so a period, which chkTransitions
                // reads as the units set up or returned within it.
                form.dateFrom.Checked = true;
                form.dateFrom.Value = new DateTime(2019, 1, 1);
                form.dateTo.Value = new DateTime(2019, 12, 31);
                form.chkTransitions.Checked = true;
            });

            Assert.Equal(new[] { "INV-0003", "INV-0004", "INV-0006" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Invent_No"]).OrderBy(n => n));
        }

        [Fact]
        public void ExportWritesTheReportRowsToXlsx()
        {
            // ReportInfo is built directly, without the dialog, and only the end date is set. The
            // tab is then made from the provider's data for that info.
            var info = new ReportInfo { ReportDates = new Ixvonex.Reports.BaseReportControl.CommonFunctionality.DateInterval { To = new DateTime(2020, 6, 30) } };
            // PosIds limits the report to these two customers; no other filter is set.
            info.PosIds.AddRange(new[] { 5004, 5005 });
            var tab = new MainTab(info, DataProvider.GetMainReportData(info));
            string path = Path.Combine(Path.GetTempPath(), "equipment-" + Guid.NewGuid() + ".xlsx");
            try
            {
                tab.ExportToXls(path, ExportToType.Xlsx);
                using (var file = File.OpenRead(path))
                {
                    var sheet = new XSSFWorkbook(file).GetSheetAt(0);
                    // Every cell of every row is flattened into text, so a value is found wherever
                    // it was written.
                    var cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i)).SelectMany(r => r.Cells).Select(c => c.ToString()).ToList();
                    // Only INV-0004 still stands at a Tula customer on that day.
                    Assert.Contains("INV-0004", cells);
                    Assert.DoesNotContain("INV-0005", cells);
                    // LastRowNum is zero-based, so 1 means the header row plus one data row.
                    Assert.Equal(1, sheet.LastRowNum);
                }
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void ExportToHtmlWritesHtmlNotAWorkbook()
        {
            var info = new ReportInfo { ReportDates = new Ixvonex.Reports.BaseReportControl.CommonFunctionality.DateInterval { To = new DateTime(2020, 6, 30) } };
            var tab = new MainTab(info, DataProvider.GetMainReportData(info));
            string path = Path.Combine(Path.GetTempPath(), "equipment-" + Guid.NewGuid() + ".html");
            // The same export method takes the format from ExportToType. For Html, the file is
            // markup with one table cell per value.
            tab.ExportToXls(path, ExportToType.Html);
            string html = File.ReadAllText(path);
            File.Delete(path);
            Assert.StartsWith("<", html.TrimStart());
            Assert.Contains("<td>INV-0004</td>", html);
        }

        [Fact]
        public void ExportToCsvQuotesFieldsHoldingACommaOrAQuote()
        {
            // The end date is today, so the result follows the data as it stands on the day the
            // test runs.
            var info = new ReportInfo { ReportDates = new Ixvonex.Reports.BaseReportControl.CommonFunctionality.DateInterval { To = DateTime.Today } };
            var tab = new MainTab(info, DataProvider.GetMainReportData(info));
            string path = Path.Combine(Path.GetTempPath(), "equipment-" + Guid.NewGuid() + ".csv");
            tab.ExportToXls(path, ExportToType.Csv);
            // The line whose first field is 2 must occur exactly once.
            string line = File.ReadAllLines(path).Single(l => l.StartsWith("2,"));
            File.Delete(path);
            // A field holding quotes is wrapped in quotes with each inner quote doubled, a field
            // holding a comma is wrapped, and a plain field is written bare.
            Assert.Contains(",\"Бар \"\"Пинта\"\"\",\"Подольск, ул. Садовая 7\",Подольск,", line);
        }

        [Fact]
        public void SaveIsNotOffered()
        {
            WhenSettingsShown(form => form.btnOk.PerformClick());
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(178, "Учет оборудования"));
            // btnSave is a private field of the base control, read by reflection. A visibility of
            // Never means saving is not offered for this report.
            var save = (DevExpress.XtraBars.BarItem)typeof(BaseReportUserControl).GetField("btnSave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui.ReportControl);
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Never, save.Visibility);
        }

        [Fact]
        public void ExporterFillsTheTemplateWithTheEquipmentOfTheChosenRM()
        {
            // The exporter takes Template_178.xlsx from the program's folder, whatever the working directory, and fills a copy from ##final<@@SPID>.
            string work = Path.Combine(Path.GetTempPath(), "eqexp_" + Guid.NewGuid().ToString("N")), dir = Path.Combine(work, "out");
            Directory.CreateDirectory(dir);
            var template = new XSSFWorkbook();
            template.CreateSheet("EquipmentAccaunting").CreateRow(0).CreateCell(0).SetCellValue("Invent_No");
            string templatePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template_178.xlsx");
            using (var file = File.Create(templatePath))
                template.Write(file);
            // The old working directory is kept so that finally can restore it and remove the
            // template, even if the export throws. Meanwhile the working directory moves to the
            // work folder, which holds no template.
            string cwd = Directory.GetCurrentDirectory();
            Directory.SetCurrentDirectory(work);
            try
            {
                var exporter = new ReportExporter();
                exporter.SetExportPath(dir);
                // Only one RM id is given, and every row of the sheet is then expected to name
                // that RM.
                exporter.SetRMsIds(new System.Collections.Generic.List<int> { 10 });
                exporter.ExportRun();
            }
            finally { Directory.SetCurrentDirectory(cwd); File.Delete(templatePath); }

            using (var file = File.OpenRead(Directory.GetFiles(dir, "Report_*.xlsx").Single()))
            {
                var sheet = new XSSFWorkbook(file).GetSheet("EquipmentAccaunting");
                // Rows start at 1 to skip the header, and LastRowNum is the index of the last data
                // row, so every data row is read.
                var rows = Enumerable.Range(1, sheet.LastRowNum).Select(sheet.GetRow).ToList();
                // Today the RM's merchandisers have INV-0001, -0002 and -0004 at their outlets; INV-0003 and -0005 went back.
                Assert.Equal(new[] { "INV-0001", "INV-0002", "INV-0004" }, rows.Select(r => r.GetCell(0).StringCellValue).OrderBy(n => n));
                Assert.All(rows, r => Assert.Equal("Иванов И.И. (RM Центр)", r.GetCell(4).StringCellValue));
                Assert.Equal(new DateTime(2018, 3, 1), rows.Single(r => r.GetCell(0).StringCellValue == "INV-0001").GetCell(1).DateCellValue);
            }
            Directory.Delete(work, true);
        }

        [Fact]
        public void CancelledSettingsOpenNothing()
        {
            WhenSettingsShown(form => form.DialogResult = DialogResult.Cancel);
            var ui = new AllerelUI();
            Assert.Equal(1, ui.ShowUI(178, "Учет оборудования"));
            // Refresh with no report loaded does nothing.
            ((DevExpress.XtraBars.BarItem)typeof(BaseReportUserControl).GetField("btnRefresh", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(ui.ReportControl)).PerformClick();
            Assert.Empty(((AllerelUIControl)ui.ReportControl).TabControl.TabPages);
        }

        [Fact]
        public void PeriodStartingAfterItsEndIsRejected()
        {
            using (var form = new SettingsForm())
            {
                form.dateTo.Value = new DateTime(2020, 1, 1);
                // CheckSettings returns null when the settings are valid and a message otherwise.
                // With no start date, only the end date is checked.
                Assert.Null(form.CheckSettings());
                form.dateFrom.Checked = true;
                form.dateFrom.Value = new DateTime(2020, 2, 1);
                Assert.NotNull(form.CheckSettings());
                // Unchecking the start clears the first error, so the next message comes from
                // range 1, the repair dates, which are set reversed.
                form.dateFrom.Checked = false;
                form.rangeFrom[1].Checked = form.rangeTo[1].Checked = true;
                form.rangeFrom[1].Value = new DateTime(2019, 2, 1);
                form.rangeTo[1].Value = new DateTime(2019, 1, 1);
                Assert.Equal("Дата ремонта: начало позже окончания", form.CheckSettings());
            }
        }

        [Fact]
        public void CentralDatabaseGivesTheStaffOfThePastDateAndAllTheGeography()
        {
            // The builder copies the current connection string and changes only the catalog.
            // finally puts the default back so that later tests see the usual database.
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(DataAccessLayer.ConnectionString.ConnectionString) { InitialCatalog = "DW" };
            DataAccessLayer.SetConnectionString(builder.ConnectionString);
            try
            {
                DataTable staff = DataProvider.GetStaffingTree(new DateTime(2019, 6, 1));
                Assert.Contains("Волков В.В.", staff.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
                // No row has Level 0: the staff tree leaves the top level out, even from this
                // catalog.
                Assert.DoesNotContain(staff.Rows.Cast<DataRow>(), r => Convert.ToInt32(r["Level"]) == 0);
                int posLevel;
                DataTable poses = DataProvider.GetPosesTree(out posLevel);
                Assert.Equal(5, posLevel);
                Assert.Contains("Люберцы", poses.Rows.Cast<DataRow>().Select(r => (string)r["GeographyName"]));
            }
            finally { DataAccessLayer.SetConnectionStringToDefault(); }
        }
    }
}
