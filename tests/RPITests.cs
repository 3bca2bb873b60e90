/*
 * Exercises the RPI module against the test database: its MEF export, the current user, saving,
 * validating, approving and deleting aims, reference lists and their filters, export to Excel and
 * printing, the territory tree, and the problem outlets of a period. Aim builds an entity with
 * every territory and outlet dimension at -1, and Find picks a saved aim by SKU and value. The
 * checks rely on most RPIMainControl calls returning null on success and a Resource message
 * otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Data;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.RPI.Authentication;
using Ixvonex.Reports.RPI.DataProvider.Entities;
using Ixvonex.Reports.RPI.DataProvider.Providers;
using Ixvonex.Reports.RPI.Localization;
using Ixvonex.Reports.RPI.Main;
using ModularWinApp.Core.Interfaces;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// RPI module (part 035) against the database stand-in (stubs/SqlServer/data/rpi.sql): aims, reference lists, POCs with problems.
    /// Aims added here use SKUs and aim types of their own so that the tests do not cross each other.
    /// </summary>
    [Collection("Database")]
    public class RPITests
    {
        /// <summary>
        /// -1 in a dimension reads as all of it: an aim saved with only RegionId set shows its city
        /// as the all entry. DateTime.MinValue as the end matches a stored aim that has no end.
        /// </summary>
        static CascadedAimEntity Aim(int productCnId, int kpiTypeId, string value, DateTime start, DateTime end)
        {
            return new CascadedAimEntity
            {
                RegionId = -1, DistrictId = -1, CityId = -1, DSMId = -1, SupervisorId = -1, SettlementId = -1, ProximityId = -1,
                OlGroupId = -1, OlTypeId = -1, OlSubTypeId = -1, ProductCnId = productCnId, KPITypeId = kpiTypeId, KPIValue = value,
                DateStartPeriod = start, DateEndPeriod = end
            };
        }

        static DataRow Find(AimsDataSet aims, int productCnId, string value)
        {
            // SingleOrDefault gives null when no row matches and throws if two rows do, which is
            // why each test uses an SKU and value pair of its own.
            return aims.Aim.Rows.Cast<DataRow>().SingleOrDefault(r => (int)r["ProductCnIdColumn"] == productCnId && (string)r["KPIValueColumn"] == value);
        }

        [Fact]
        public void ModuleIsExportedAndShowsItsMainControl()
        {
            var catalog = new AssemblyCatalog(typeof(RPIStartup).Assembly);
            // Exactly one IStartupClass export must exist in the module's assembly, and its
            // metadata names the DLL.
            var export = new CompositionContainer(catalog).GetExports<IStartupClass, IStartupClassMetadata>().Single();
            Assert.Equal("Ixvonex.Reports.RPI.dll", export.Metadata.ModuleName);

            IStartupClass start = export.Value;
            Assert.Equal(0, start.ShowUI(105, "RPI"));
            Assert.IsType<RPIMainControl>(start.ReportControl);
            Assert.Equal("RPI", start.ReportCaption);
            Assert.True(start.AllowClose());
            start.CloseUI();
            Assert.Null(start.ReportControl);
        }

        [Fact]
        public void CurrentUserIdAndLevelAreThoseOfTheLogin()
        {
            // Sample users (DW_URM_User): login, id and level; another login has no user row.
            var users = new[] { Tuple.Create("sa", 1, 1), Tuple.Create("app_user", 2, 2), Tuple.Create("rpi_viewer", 3, 3), Tuple.Create("tester", 4, 2), Tuple.Create("reports", 5, 2) };
            // The connection's login picks the expected user. A login with no user row must give
            // id -1, and its level is not checked.
            var user = users.SingleOrDefault(u => u.Item1 == DataAccessLayer.ConnectionString.UserID);

            Assert.Equal(user == null ? -1 : user.Item2, AuthenticationManager.Instance.CurrentUserId);
            if (user != null)
            {
                Assert.Equal(user.Item3, AuthenticationManager.Instance.CurrentUserLevel);
            }
        }

        [Fact]
        public void AimIsPutReadAndDeleted()
        {
            var control = new RPIMainControl();
            // The count before the add is kept, so the add and the delete can be checked as one
            // more and back again.
            int before = control.LoadAims(false).Aim.Rows.Count;
            var aim = Aim(1003, 3, "40", new DateTime(2027, 2, 1), new DateTime(2027, 8, 31));
            aim.RegionId = 2;

            AimsDataSet crossed;
            // ValidateAim returns null when the aim may be saved, and passes out the stored aims
            // it crosses. No stored aim crosses this SKU and type.
            Assert.Null(control.ValidateAim(aim, out crossed));
            Assert.Equal(0, crossed.Aim.Rows.Count);
            control.SaveNewAim(aim);

            AimsDataSet aims = control.LoadAims(false);
            DataRow saved = Find(aims, 1003, "40");
            Assert.Equal(before + 1, aims.Aim.Rows.Count);
            // The composed names come from the ids, and the creator is filled in from the current
            // user, since the entity never sets it.
            Assert.Equal("Юг", saved["ComposedRegionNameColumn"]);
            Assert.Equal("Все", saved["ComposedCityNameColumn"]);
            Assert.Equal(AuthenticationManager.Instance.CurrentUserId, saved["CreatedUserIdColumn"]);
            Assert.Equal(new DateTime(2027, 8, 31), saved["DateEndPeriodColumn"]);

            // DeleteAim returns null on success, and the reload shows the count back where it
            // started.
            Assert.Null(control.DeleteAim(saved));
            aims = control.LoadAims(false);
            Assert.Equal(before, aims.Aim.Rows.Count);
            Assert.Null(Find(aims, 1003, "40"));
        }

        [Fact]
        public void ConfirmedAimCannotBeDeleted()
        {
            var control = new RPIMainControl();
            // The aim has an open end and starts in the future, so its start can be approved.
            control.SaveNewAim(Aim(1004, 2, "12", new DateTime(2027, 3, 1), DateTime.MinValue));
            DataRow aim = Find(control.LoadAims(false), 1004, "12");

            // Approving sets IsStartDateApproved and records the current user as approver. After
            // that, DeleteAim refuses with a message and the row stays.
            Assert.Null(control.ApproveAimStart(aim));
            aim = Find(control.LoadAims(false), 1004, "12");
            Assert.True((bool)aim["IsStartDateApprovedColumn"]);
            Assert.Equal(AuthenticationManager.Instance.CurrentUserId, aim["ApprovedUserIdColumn"]);

            Assert.Equal(Resource.CannotDeleteApprovedAimMsg, control.DeleteAim(aim));
            aim = Find(control.LoadAims(false), 1004, "12");
            Assert.NotNull(aim);

            // The database keeps the same rule when the row is deleted past the control.
            aim.Delete();
            // Delete only marks the row as deleted in its table. UpdateData sends that to the
            // database, whose refusal surfaces as a SystemException naming CascadedAims, and a
            // reload still finds the aim.
            var error = Assert.Throws<SystemException>(() => new CascadedAimsDataProvider().UpdateData((AimsDataSet.AimDataTable)aim.Table));
            Assert.Contains("CascadedAims", error.Message);
            Assert.NotNull(Find(control.LoadAims(false), 1004, "12"));
        }

        [Fact]
        public void AimStartIsConfirmedOnlyWhenSetAndNotPast()
        {
            var control = new RPIMainControl();
            var table = new AimsDataSet().Aim;
            // Both are bare rows of a new table: one has no start date, and the other starts
            // yesterday.
            DataRow open = table.Rows.Add();
            DataRow past = table.Rows.Add();
            past["DateStartPeriodColumn"] = DateTime.Today.AddDays(-1);

            // Each row is refused with its own message: a missing start, then a start that is
            // already past.
            Assert.Equal(Resource.PeriodStartDateIsNotSet, control.ApproveAimStart(open));
            Assert.Equal(Resource.CannotApprovePeriodStartDateLessThanNow, control.ApproveAimStart(past));
        }

        [Fact]
        public void NewAimIsRejectedWhenReversedUntypedOrIdentical()
        {
            var control = new RPIMainControl();
            AimsDataSet crossed;

            // An end before the start is refused, and a KPI type of -1 is refused as undefined.
            Assert.Equal(Resource.IncorrectFromToDates, control.ValidateAim(Aim(1001, 1, "80", new DateTime(2027, 5, 1), new DateTime(2027, 4, 1)), out crossed));
            Assert.Equal(Resource.KPITypeHasNotBeenDefined, control.ValidateAim(Aim(1001, -1, "80", new DateTime(2027, 4, 1), DateTime.MinValue), out crossed));

            // Stored aim 1: centre region, focused SKU 1001, RPC 85 from 2026-02-01 (confirmed), open end.
            var identical = Aim(1001, 1, "85", new DateTime(2026, 2, 1), DateTime.MinValue);
            identical.RegionId = 1;
            identical.IsFocused = true;
            identical.IsStartDateApproved = true;
            // The entity matches stored aim 1 field for field, so ValidateAim refuses it as a
            // duplicate.
            Assert.Equal(Resource.ReportExists, control.ValidateAim(identical, out crossed));

            // Another value for the same city of that region from 2027 crosses aim 1 only.
            var crossing = Aim(1001, 1, "90", new DateTime(2027, 1, 1), new DateTime(2027, 12, 31));
            crossing.RegionId = 1;
            crossing.CityId = 111;
            // A crossing aim is not an error: ValidateAim returns null and lists the crossed aim's
            // id.
            Assert.Null(control.ValidateAim(crossing, out crossed));
            Assert.Equal(new[] { 1 }, crossed.Aim.Rows.Cast<DataRow>().Select(r => (int)r["AimIdColumn"]));
        }

        [Fact]
        public void AimRejectedByTheDatabaseIsReported()
        {
            var table = new AimsDataSet().Aim;
            // The row goes straight through the provider with KPI type 4. The database rejects it,
            // and its message text reaches the caller inside the SystemException.
            DataRow row = table.Rows.Add();
            row["ProductCnIdColumn"] = 1002;
            row["KPITypeIdColumn"] = 4;
            row["KPIValueColumn"] = "140";

            var error = Assert.Throws<SystemException>(() => new CascadedAimsDataProvider().UpdateData(table));
            Assert.Contains("Тип цели не найден", error.Message);
        }

        [Fact]
        public void FocusedSKUAimsAreTheFocusedOnes()
        {
            AimsDataSet aims = new RPIMainControl().LoadAims(true);

            Assert.True(aims.Aim.Rows.Count >= 2);
            Assert.All(aims.Aim.Rows.Cast<DataRow>(), r => Assert.True((bool)r["IsFocusedColumn"]));
        }

        [Fact]
        public void EachReferenceListLoadsWithItsFilter()
        {
            var control = new RPIMainControl();
            // Each tuple holds a list name, a filter in DataColumn expression syntax (empty for
            // none, with * as the LIKE wildcard) and the expected row count.
            var expected = new[]
            {
                Tuple.Create("KPI", "", 3),
                Tuple.Create("DSM", "RMIdColumn = 401", 2),
                Tuple.Create("Merchandisers", "SupervisorIdColumn = 203", 2),
                Tuple.Create("Routes", "CityIdColumn = 111", 2),
                Tuple.Create("Route names", "MerchIdColumn = 102", 2),
                Tuple.Create("Outlet groups", "", 3),
                Tuple.Create("Outlet types", "OLGroupIdColumn = 1", 2),
                Tuple.Create("Outlet subtypes", "OLTypeIdColumn = 1", 2),
                Tuple.Create("Product combine", "ProductCombineNameColumn LIKE 'Пиво*'", 3),
                Tuple.Create("Global lookup", "TableNameColumn = 'tblOutlets' AND StatusColumn = 2", 2),
                Tuple.Create("Territory", "Level = 4", 6)
            };
            foreach (var list in expected)
            {
                // LoadLookup's result is counted through ICollection. When nothing matches it
                // returns null, as ListIsNullWhenNothingMatchesAndABadFilterFails shows.
                Assert.Equal(list.Item3, ((ICollection)control.LoadLookup(list.Item1, list.Item2)).Count);
            }
        }

        private static T Named<T>(Control control, string name) where T : Control
        {
            // Searches all descendants by name; Single fails if the name is missing or repeated.
            return (T)control.Controls.Find(name, true).Single();
        }

        [Fact]
        public void ReferenceListIsFilteredByAChosenValueOfAChosenColumn()
        {
            var control = new RPIMainControl();
            var form = new Form();
            form.Controls.Add(control);
            form.Show();
            // Tab 2 holds the reference lists. Choosing Outlet types fills the column choices with
            // key/value pairs whose Key is the column name.
            control.Controls.OfType<TabControl>().Single().SelectedIndex = 2;
            Named<ComboBox>(control, "lookupName").SelectedItem = "Outlet types";
            var column = Named<ComboBox>(control, "filterColumn");
            column.SelectedItem = column.Items.Cast<KeyValuePair<string, string>>().Single(c => c.Key == "OLGroupIdColumn");
            var value = Named<ComboBox>(control, "filterValue");
            // Choosing OLGroupIdColumn fills the value choices with 1, 2 and 3.
            Assert.Equal(new object[] { 1, 2, 3 }, value.Items.Cast<object>());
            value.SelectedItem = 1;

            // The only button in the flow panel beside lookupGrid applies the filter.
            // OLGroupIdColumn = 1 leaves 2 rows, the same count as that list's entry in
            // EachReferenceListLoadsWithItsFilter.
            control.Controls.Find("lookupGrid", true).Single().Parent.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single().PerformClick();

            Assert.Equal(2, ((ICollection)Named<DataGridView>(control, "lookupGrid").DataSource).Count);
            // FilterExpression brackets the column name and doubles any single quote in the value,
            // so a value with an apostrophe stays one string literal.
            Assert.Equal("[OLTypeNameColumn] = 'O''Brien'", RPIMainControl.FilterExpression("OLTypeNameColumn", "O'Brien"));
            form.Close();
        }

        [Fact]
        public void ShownListIsExportedToExcelAndPrinted()
        {
            var control = new RPIMainControl();
            // LoadPOC fills pocGrid and returns null. LoadAims then fills the grid on the first
            // tab, and both grids are exported to the same path in turn.
            Assert.Null(control.LoadPOC(new DateTime(2026, 11, 1), new DateTime(2026, 11, 30), -1));
            var grid = Named<DataGridView>(control, "pocGrid");
            string path = Path.Combine(Path.GetTempPath(), "rpi-" + Guid.NewGuid() + ".xls");
            try
            {
                control.LoadAims(false);
                var aims = control.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<DataGridView>().Single();
                foreach (var shown in new[] { grid, aims })
                {
                    RPIMainControl.ExportToExcel(shown, path);
                    using (var file = File.OpenRead(path))
                    {
                        var sheet = new HSSFWorkbook(file).GetSheetAt(0);
                        // With the header at row 0, the zero-based LastRowNum equals the number of
                        // grid rows. LastCellNum is one past the last index, so it equals the
                        // count of visible columns.
                        Assert.Equal(shown.Rows.Count, sheet.LastRowNum);
                        Assert.Equal(shown.Columns.Cast<DataGridViewColumn>().Count(c => c.Visible), sheet.GetRow(0).LastCellNum);
                        // Each column has its own header; numbers and dates are written as such, so that the sheet sums them.
                        var headers = sheet.GetRow(0).Cells.Select(c => c.StringCellValue).ToList();
                        Assert.Equal(headers.Distinct(), headers);
                        string column = shown == grid ? "RPTCColumn" : "DateStartPeriodColumn";
                        // Headers are the localized column texts, so a column is found through
                        // LocalizationProvider.GetText of its name.
                        var cell = sheet.GetRow(1).GetCell(headers.IndexOf(LocalizationProvider.GetText(column)));
                        // RPTC comes back as a numeric cell and is compared as a decimal; the
                        // start date comes back as a date cell.
                        Assert.Equal(shown.Rows[0].Cells[column].Value, shown == grid ? (object)(decimal)cell.NumericCellValue : cell.DateCellValue);
                    }
                }
            }
            finally { File.Delete(path); }

            // Mono has no printer here: the page is drawn on a bitmap as PrintDocument would draw it.
            var document = RPIMainControl.CreatePrintDocument(grid);
            using (var page = new System.Drawing.Bitmap(1100, 850))
            using (var graphics = System.Drawing.Graphics.FromImage(page))
            {
                // The page is 1100 by 850 with margins of 50. OnPrintPage is protected, so it is
                // invoked by reflection and raises the document's PrintPage handlers.
                var e = new PrintPageEventArgs(graphics, new System.Drawing.Rectangle(50, 50, 1000, 750), new System.Drawing.Rectangle(0, 0, 1100, 850), null);
                typeof(PrintDocument).GetMethod("OnPrintPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(document, new object[] { e });
                Assert.False(e.HasMorePages);
                // A new bitmap is fully transparent, so any non-zero alpha in the 200 by 20 strip
                // at the top-left margin shows that something was drawn there.
                Assert.Contains(Enumerable.Range(50, 20).SelectMany(y => Enumerable.Range(50, 200).Select(x => page.GetPixel(x, y).A)), a => a != 0);
            }
        }

        [Fact]
        public void ListIsNullWhenNothingMatchesAndABadFilterFails()
        {
            var control = new RPIMainControl();

            // A filter matching no row gives null, not an empty list. An unknown column in the
            // filter throws EvaluateException from the expression parser.
            Assert.Null(control.LoadLookup("KPI", "TypeIdColumn = 99"));
            Assert.Throws<EvaluateException>(() => control.LoadLookup("Outlet groups", "NoSuchColumn = 1"));
        }

        [Fact]
        public void ProviderLoadsItsListAgain()
        {
            var provider = new KPIDataProvider();
            // A second GetData must give the same count, neither failing nor doubling the rows.
            int count = provider.GetData().KPI.Rows.Count;
            Assert.Equal(count, provider.GetData().KPI.Rows.Count);
        }

        [Fact]
        public void TerritoryTreeAndTableJoinLevels()
        {
            var provider = new RegionsDataProvider();
            // GetTree returns country nodes with their regions as children. GetTerritoryData
            // returns every level in one table, linked by ParentId.
            var tree = provider.GetTree();
            DataTable territory = provider.GetTerritoryData();

            Assert.Equal(new[] { "Казахстан", "Россия" }, tree.Select(n => n.Text).OrderBy(t => t));
            var russia = tree.Single(n => n.Text == "Россия");
            Assert.Equal(new[] { "Центр", "Юг" }, russia.Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text).OrderBy(t => t));
            Assert.Equal(15, territory.Rows.Count);
            // A city row points through ParentId to its region's row, whose Id is looked up in the
            // same table.
            DataRow tula = territory.Select("Name = 'Тула'").Single();
            Assert.Equal(300000121, tula["Id"]);
            Assert.Equal(200000012, tula["ParentId"]);
            Assert.Equal("Тульская обл.", territory.Select("Id = 200000012").Single()["Name"]);
        }

        [Fact]
        public void TerritoryKeysOfACountryAboveTenAndARegionAboveNinetyStayApart()
        {
            // Adds a country with id 11 and a region with id 101 under it, the cases the test name
            // describes. finally removes the region before the country it refers to.
            DataAccessLayer.ExecuteNonQuery("INSERT INTO tblCountry VALUES (11, 'Армения', 4, 20, 2, '2026-01-10', 'sa'); INSERT INTO tblRegions VALUES (101, 'Ереван', 11, 401, 2, '2026-01-10', 'sa')");
            try
            {
                DataTable territory = new RegionsDataProvider().GetTerritoryData();

                // Once the new rows are in, Ids must stay unique across the whole table, and an
                // existing region must still point at its own parent.
                Assert.Equal(territory.Rows.Count, territory.Rows.Cast<DataRow>().Select(r => r["Id"]).Distinct().Count());
                DataRow moscow = territory.Select("Name = 'Московская обл.'").Single();
                Assert.Equal("Центр", territory.Select("Id = " + moscow["ParentId"]).Single()["Name"]);
            }
            finally
            {
                DataAccessLayer.ExecuteNonQuery("DELETE FROM tblRegions WHERE Region_Id = 101; DELETE FROM tblCountry WHERE Country_id = 11");
            }
        }

        [Fact]
        public void POCsWithProblemsOfAPeriodAndRoute()
        {
            var control = new RPIMainControl();
            DateTime from = new DateTime(2026, 11, 1), to = new DateTime(2026, 11, 30);

            Assert.Null(control.LoadPOC(from, to, -1));
            // The provider is called directly to see the rows behind LoadPOC; route -1 gives 7
            // rows for the period.
            DataTable all = new POCWithProblemsDataProvider().GetData(from, to, -1).Tables["POC"];
            Assert.Equal(7, all.Rows.Count);
            // Each row either has a price that does not match RPTC or has a price that was cut.
            Assert.All(all.Rows.Cast<DataRow>(), r => Assert.True(!(bool)r["IsPriceMatchForRPTCColumn"] || (bool)r["HasPriceBeenCutColumn"]));
            DataRow tula = all.Select("OutletIdColumn = 7004").Single();
            Assert.Equal(85m, tula["RPTCColumn"]);
            Assert.Equal(90m, tula["PTCPreviousPeriodColumn"]);

            DataTable route = new POCWithProblemsDataProvider().GetData(from, to, 4).Tables["POC"];
            Assert.Equal(new[] { 7005, 7006 }, route.Rows.Cast<DataRow>().Select(r => (int)r["OutletIdColumn"]).OrderBy(id => id));

            // Reversed dates are refused with IncorrectFromToDates.
            Assert.Equal(Resource.IncorrectFromToDates, control.LoadPOC(to, from, -1));
        }
    }
}
