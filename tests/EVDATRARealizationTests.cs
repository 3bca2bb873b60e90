/*
 * Drives the EVDATRA realization report through its UI, the way a user would. Each test opens the
 * report through the host, sets the region tree, the month tree and the channel combo, and calls
 * BuildReport or Recalculate. It then reads the DataTables bound to the execution, outlet,
 * recommended-price and KPI-description grids. Open must run first, because FillSettings loads the
 * trees and the combo that Choose and CheckMonths look up by text and tag. BuildReport and
 * Recalculate return null on success and a message string on refusal, so every test asserts that
 * return value before it reads a grid.
 */
extern alias EVDATRARealization;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVDATRARealization::CyvaLia;
using EVDATRARealization::CyvaLia.EVDATRAReportRealization;
using EVDATRARealization::CyvaLia.EVDATRAReportRealization.DataProvider;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EVDATRAReportRealization module (part 029) against the database stand-in.
    /// </summary>
    [Collection("Database")]
    public class EVDATRARealizationTests
    {
        /// <summary>
        /// Opens report 129 through the host UI, where a ShowUI result of 0 counts as success. The
        /// cast relies on the host creating a RealizationControl for this report, and a null from
        /// FillSettings means the trees and the combo loaded without an error message.
        /// </summary>
        private static RealizationControl Open()
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(129, "EVDATRA"));
            var control = (RealizationControl)ui.ReportControl;
            Assert.Null(control.FillSettings());
            return control;
        }

        /// <summary>Checks the months (year*100+month) in the months tree.</summary>
        private static void CheckMonths(RealizationControl control, params int[] months)
        {
            // Visits only the second level of the tree: the top nodes group the months, and their
            // children carry the int key in Tag. Every month node is set, so any month not listed
            // is unchecked, and calling with no months clears the period entirely, which the
            // refusal test relies on.
            foreach (TreeNode node in control.treeMonths.Nodes.Cast<TreeNode>().SelectMany(y => y.Nodes.Cast<TreeNode>()))
                node.Checked = months.Contains((int)node.Tag);
        }

        private static void Choose(RealizationControl control, string region, int channel)
        {
            // Regions sit under the single country root. Single throws if the name is missing or
            // appears twice. Selecting the root itself means the whole country, as
            // WholeCountryAddsUpTheRegions does directly.
            control.treeRegions.SelectedNode = control.treeRegions.Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text == region);
            // SelectedValue matches the value column of the combo's DataTable, not the position in
            // the list.
            control.cmbChannel.SelectedValue = channel;
        }

        [Fact]
        public void SettingsListTheCountryOverItsRegionsTheMonthsAndTheChannels()
        {
            var control = Open();
            // Single also asserts that the region tree has exactly one root.
            TreeNode country = control.treeRegions.Nodes.Cast<TreeNode>().Single();
            Assert.Equal("Вся страна", country.Text);
            Assert.Equal(new[] { "Краснодарский край", "Московская обл.", "Тульская обл." }, country.Nodes.Cast<TreeNode>().Select(n => n.Text));
            // Only the first top node's months are read, so all three months are expected under
            // one group.
            Assert.Equal(new[] { 202401, 202402, 202403 }, control.treeMonths.Nodes[0].Nodes.Cast<TreeNode>().Select(n => (int)n.Tag));
            Assert.Equal(3, ((DataTable)control.cmbChannel.DataSource).Rows.Count);
            Assert.Equal("Пересчитать", control.btnRecalc.Text);
        }

        /// <summary>
        /// Casts a grid's DataSource back to the DataTable that BuildReport bound to it.
        /// </summary>
        private static DataTable Rows(DevExpress.XtraGrid.GridControl grid)
        {
            return (DataTable)grid.DataSource;
        }

        [Fact]
        public void ReportShowsTheExecutionOfTheChosenRegionMonthsAndChannel()
        {
            var control = Open();
            Choose(control, "Московская обл.", 2);
            CheckMonths(control, 202401, 202402);
            Assert.Null(control.BuildReport());

            // Keeps this run's table for the comparison after the second build. That comparison
            // can only differ if the second build binds a new DataTable instead of refilling this
            // one.
            var table = (DataTable)control.gridExecution.DataSource;
            Assert.Equal(new[] { "BSM", "Полка BSM", "Холодильник SD" }, table.Rows.Cast<DataRow>().Select(r => (string)r["KPIName"]));
            foreach (DataRow row in table.Rows)
                Assert.Equal(System.Math.Round(100.0 * (int)row["DoneCount"] / (int)row["VisitsCount"], 1), (double)row["Execution"]);
            // Off-trade achievements whose standard differs from the KPI name are grouped by standard.
            Assert.Equal(new[] { "Полка BSM" }, DataAccessProvider.StandartKPI["BSM"]);
            // StandartKPI is a static map from a standard name to the KPI names grouped under it,
            // and it is read here after BuildReport.
            Assert.Equal(new[] { "Холодильник SD" }, DataAccessProvider.StandartKPI["SD"]);

            // Another region and month give other figures.
            Choose(control, "Тульская обл.", 2);
            CheckMonths(control, 202402);
            Assert.Null(control.BuildReport());
            // Compares the two Execution sequences element by element, so a change in any one
            // figure is enough.
            Assert.NotEqual(table.Rows.Cast<DataRow>().Select(r => r["Execution"]), Rows(control.gridExecution).Rows.Cast<DataRow>().Select(r => r["Execution"]));
        }

        [Fact]
        public void TTBaseTabListsTheRegionsOutletsOfTheMonthsWithTheExecutionsVisits()
        {
            var control = Open();
            Choose(control, "Московская обл.", 2);
            CheckMonths(control, 202401);
            Assert.Null(control.BuildReport());
            DataTable tt = Rows(control.gridTTBase);
            // The outlet tab lists one row per outlet of the chosen region in the chosen month, in
            // outlet order.
            Assert.Equal(new[] { 110, 111, 112, 113, 114 }, tt.Rows.Cast<DataRow>().Select(r => (int)r["TT"]));
            Assert.All(tt.Rows.Cast<DataRow>(), r => Assert.Equal("утверждено", r["LastVisit"]));
            // The visits summed over the outlet tab equal those summed over the execution tab for
            // the same choice, so both tabs count the same visits.
            Assert.Equal(Rows(control.gridExecution).Rows.Cast<DataRow>().Sum(r => (int)r["VisitsCount"]), tt.Rows.Cast<DataRow>().Sum(r => (int)r["VisitsCount"]));

            Choose(control, "Тульская обл.", 2);
            CheckMonths(control, 202402);
            Assert.Null(control.BuildReport());
            // Only the new month and region appear, so a rebuild replaces the previous run's rows
            // instead of adding to them.
            Assert.Equal(new[] { "202402 Тульская обл. 120", "202402 Тульская обл. 121" },
                Rows(control.gridTTBase).Rows.Cast<DataRow>().Select(r => r["MonthID"] + " " + r["Region"] + " " + r["TT"]));
        }

        [Fact]
        public void RecommendedPriceTabComparesTheShelfPricesWithTheRecommended()
        {
            var control = Open();
            Choose(control, "Московская обл.", 2);
            CheckMonths(control, 202401);
            Assert.Null(control.BuildReport());
            DataTable moscow = Rows(control.gridRecommendedPrice);
            Assert.Equal(new[] { "Квас 1,5", "Пиво светлое 0,5", "Пиво темное 0,5" }, moscow.Rows.Cast<DataRow>().Select(r => (string)r["ProductName"]));
            // Row 1 is the second product in the order asserted above, and the price is compared
            // as a decimal.
            Assert.Equal(89.90m, moscow.Rows[1]["RecommendedPrice"]);

            Choose(control, "Краснодарский край", 2);
            CheckMonths(control, 202402);
            Assert.Null(control.BuildReport());
            // A different region and month must change at least one shelf price in the same
            // product order.
            Assert.NotEqual(moscow.Rows.Cast<DataRow>().Select(r => r["RealPrice"]), Rows(control.gridRecommendedPrice).Rows.Cast<DataRow>().Select(r => r["RealPrice"]));
        }

        [Fact]
        public void KPIDescriptionsTabDescribesTheChannelsKPIsAndWhatEachStandardIsMadeOf()
        {
            var control = Open();
            Choose(control, "Московская обл.", 1);
            CheckMonths(control, 202401);
            Assert.Null(control.BuildReport());
            // Channel 1 gives its own KPI set. The last row shows a standard described by the KPI
            // it is made of, in the same KPIName-and-Description columns.
            Assert.Equal(new[] { "Меню: Продукция в меню заведения", "Кранов SD: Кранов с продукцией не меньше стандарта",
                "Промо-стойка: Промо-стойка на видном месте", "SD: Кранов SD" },
                Rows(control.gridKPIDescriptions).Rows.Cast<DataRow>().Select(r => r["KPIName"] + ": " + r["Description"]));
        }

        [Fact]
        public void ExportAllTabsWritesOneFilePerTabIntoTheFolder()
        {
            var control = Open();
            Choose(control, "Московская обл.", 2);
            CheckMonths(control, 202401);
            Assert.Null(control.BuildReport());
            // A fresh random folder ensures that the file list below holds only what ExportAllTabs
            // wrote.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            control.ExportAllTabs(folder);
            // One xlsx per tab, each named after its tab title. Ordinal sorting keeps the expected
            // order independent of the current culture.
            Assert.Equal(new[] { "EVDATRA Report - Исполнение.xlsx", "EVDATRA Report - Описание показателей.xlsx", "EVDATRA Report - Рекомендованные цены.xlsx", "EVDATRA Report - ТТ Базис.xlsx" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, System.StringComparer.Ordinal));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void RunCheckRefusesALoginWithoutTheReportLevel()
        {
            var control = Open();
            Choose(control, "Московская обл.", 2);
            CheckMonths(control, 202401);
            Assert.Null(control.BuildReport());
            // Saves the connection string so that finally can restore it.
            // SetConnectionStringToDefault is called after each change, so that the data layer
            // uses the edited HostConfiguration value rather than the one it already holds.
            string own = HostConfiguration.DBSqlConnection;
            try
            {
                // Swaps only the login inside the connection string, leaving the server and
                // catalog as they were.
                HostConfiguration.DBSqlConnection = own.Replace("User ID=tester", "User ID=rpi_viewer");
                DataAccessLayer.SetConnectionStringToDefault();
                // The refusal message starts with the fixed text and ends with the login taken
                // from the connection.
                Assert.StartsWith("Построение отчетов EVDATRA недоступно пользователю rpi_viewer", control.BuildReport());
                // The refused run leaves no tab showing the previous login's report.
                Assert.All(new[] { control.gridExecution, control.gridTTBase, control.gridRecommendedPrice, control.gridKPIDescriptions }, g => Assert.Null(g.DataSource));
            }
            finally
            {
                HostConfiguration.DBSqlConnection = own;
                DataAccessLayer.SetConnectionStringToDefault();
            }
            // Once the original login is restored, the same control builds again, so the refusal
            // left nothing behind that blocks later runs.
            Assert.Null(control.BuildReport());
        }

        [Fact]
        public void WholeCountryAddsUpTheRegions()
        {
            var control = Open();
            CheckMonths(control, 202401);
            // Selecting the root node rather than a region asks for the whole country.
            control.treeRegions.SelectedNode = control.treeRegions.Nodes[0];
            control.cmbChannel.SelectedValue = 1;
            Assert.Null(control.BuildReport());
            int country = ((DataTable)control.gridExecution.DataSource).Rows.Cast<DataRow>().Sum(r => (int)r["VisitsCount"]);

            int regions = 0;
            foreach (var region in new[] { "Краснодарский край", "Московская обл.", "Тульская обл." })
            {
                Choose(control, region, 1);
                Assert.Null(control.BuildReport());
                regions += ((DataTable)control.gridExecution.DataSource).Rows.Cast<DataRow>().Sum(r => (int)r["VisitsCount"]);
            }
            Assert.True(country > 0);
            // The country total of visits must equal the sum of the three single-region runs with
            // the same months and channel. The country > 0 check keeps the test from passing when
            // both sums are zero.
            Assert.Equal(regions, country);
        }

        [Fact]
        public void ReportWithoutMonthsOrRegionIsRefused()
        {
            var control = Open();
            CheckMonths(control);
            // A region is already selected after Open, so the missing period is what gets
            // reported.
            Assert.Equal("Выберите период для построения отчета", control.BuildReport());
            control.treeRegions.SelectedNode = null;
            // With neither months nor a region, the region message wins, so the region is checked
            // before the period.
            Assert.Equal("Укажите как минимум один регион для построения отчета", control.BuildReport());
            // Recalculate reports the missing period even with no region selected, so it does not
            // apply the region check first.
            Assert.Equal("Выберите период для построения отчета", control.Recalculate());
        }

        [Fact]
        public void RecalculationComputesTheChosenMonthFromTheVisits()
        {
            var control = Open();
            Choose(control, "Тульская обл.", 2);
            CheckMonths(control, 202403);
            Assert.Null(control.BuildReport());
            // A month with nothing computed yet builds without a refusal but gives an empty
            // execution grid.
            Assert.Empty(((DataTable)control.gridExecution.DataSource).Rows);

            // Recalculate computes the checked month from the visits, after which the same build
            // yields the three KPI rows.
            Assert.Null(control.Recalculate());
            Assert.Null(control.BuildReport());
            Assert.Equal(3, ((DataTable)control.gridExecution.DataSource).Rows.Count);
        }
    }
}
