/*
 * Tests the RPTC analysis module from the settings dialog to the finished report: the two periods,
 * the SKU trees and cascading filters, the provider's per-outlet average prices, the table of
 * price bands, the cubic trend fit, and exporting and printing all tabs. The class belongs to the
 * "Database" collection, so xUnit runs it with the other tests of that collection one at a time
 * against the same sample rows. Check and NewSettings tick tree nodes by their first-column
 * caption, and Column reads one field of a tree's bound DataTable. Some tests set the static
 * AllerelUIControl.SettingsForm, which the control reads its settings from.
 */
extern alias RPTCAnalysis;
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Ixvonex.Reports.BaseReportControl;
using RPTCAnalysis::CyvaLia;
using RPTCAnalysis::CyvaLia.RPTCAnalysis;
using RPTCAnalysis::CyvaLia.RPTCAnalysis.DataProvider;
using Rs = RPTCAnalysis::CyvaLia.RPTCAnalysis.Localization.Resource;
using RPTCAnalysis::CyvaLia.RPTCAnalysis.UserControls;
using RPTCAnalysis::CyvaLia.RPTCAnalysis.UserControls.Contracts;
using RPTCAnalysis::CyvaLia.RPTCAnalysis.Utility;
using Xunit;

namespace Tests
{
    /// <summary>RPTCAnalysis module (part 005) against the database stand-in's sample prices of October and November 2026.</summary>
    [Collection("Database")]
    public class RPTCAnalysisTests
    {
        /// <summary>
        /// Used only by the provider test, which opens its own connection to recompute the expected
        /// averages.
        /// </summary>
        private readonly DatabaseFixture db;

        /// <summary>
        /// xUnit passes in the one fixture instance shared by every class in the "Database"
        /// collection.
        /// </summary>
        public RPTCAnalysisTests(DatabaseFixture db) { this.db = db; }

        private static void Check(TreeList tree, params string[] names)
        {
            // NodesIterator also reaches nested nodes. Every node whose caption is in names gets
            // ticked, and none is ever unticked. A name that matches no node has no effect, and a
            // name that matches several nodes ticks them all.
            tree.NodesIterator.DoOperation((TreeListNode n) => { if (names.Contains(Convert.ToString(n.GetValue(tree.Columns[0])))) n.Checked = true; });
        }

        private static T[] Column<T>(TreeList tree, string field)
        {
            // The cast only works when the tree is bound to a DataTable. Field<T> throws if the
            // column's type is not T, so callers must pass the stored type, such as int for
            // District_Id.
            return ((DataTable)tree.DataSource).AsEnumerable().Select(r => r.Field<T>(field)).ToArray();
        }

        private static SettingsForm NewSettings(string sku1, string sku2)
        {
            // Period 1 is October and period 2 is November, the months the sample prices cover.
            var form = new SettingsForm();
            form.dateStart1.DateTime = new DateTime(2026, 10, 1);
            form.dateEnd1.DateTime = new DateTime(2026, 10, 31);
            form.dateStart2.DateTime = new DateTime(2026, 11, 1);
            form.dateEnd2.DateTime = new DateTime(2026, 11, 30);
            // A null SKU leaves that tree unticked, which the CheckSettings test needs so it can
            // start with nothing selected.
            if (sku1 != null) Check(form.sku1Tree, sku1);
            if (sku2 != null) Check(form.sku2Tree, sku2);
            return form;
        }

        [Fact]
        public void ShowUI_SettingsConfirmed_LoadsSummaryTableAndTrendTabs()
        {
            // The callback answers the dialog that ShowUI opens. It sets both periods, ticks one
            // SKU in each tree and accepts, so ShowUI then builds the report.
            Forms.WhenShown<SettingsForm>(form =>
            {
                form.dateStart1.DateTime = new DateTime(2026, 10, 1);
                form.dateEnd1.DateTime = new DateTime(2026, 10, 31);
                form.dateStart2.DateTime = new DateTime(2026, 11, 1);
                form.dateEnd2.DateTime = new DateTime(2026, 11, 30);
                Check(form.sku1Tree, "Zhiguli bottle");
                Check(form.sku2Tree, "Baltika bottle");
                ((Button)form.AcceptButton).PerformClick();
            });
            var ui = new AllerelUI();

            // A return of 0 means the settings were accepted. The cancel test below gets 1.
            Assert.Equal(0, ui.ShowUI(0, "RPTC analysis"));

            var control = (AllerelUIControl)ui.ReportControl;
            // The accepted settings stay on the static form, and the ticked SKU1 node comes back
            // as the product string "101".
            Assert.Equal("101", AllerelUIControl.SettingsForm.ReportSettings.SKU1_CombiProduct);
            // The summary tab's source table is expected to hold exactly three rows for these two
            // SKUs.
            Assert.Equal(3, control.summaryTab.sourceDataTable.Rows.Count);
            DataTable bands = control.tableTab.viewData;
            Assert.True(bands.Rows.Count > 2);
            // The period-1, SKU1 column holds each band's share of all outlets, so the shares add
            // up to 100, checked to six decimals.
            Assert.Equal(100m, bands.AsEnumerable().Sum(r => r.Field<decimal>("ST1SKU1POC%")), 6);
            DataTable trend = control.trendTab.sourceDataTable;
            // The trend tab has one row per band and adds a "TREND" column. A nonzero value in it
            // shows that a curve was actually fitted.
            Assert.Equal(bands.Rows.Count, trend.Rows.Count);
            Assert.Contains("ST1SKU1POC% TREND", trend.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Contains(trend.AsEnumerable(), r => r.Field<decimal>("ST1SKU1POC% TREND") != 0);
        }

        [Fact]
        public void ShowUI_SettingsCancelled_ReturnsOne()
        {
            // Cancelling the dialog must stop ShowUI before any report control is built.
            Forms.WhenShown<SettingsForm>(form =>
            {
                ((Button)form.CancelButton).PerformClick();
            });
            var ui = new AllerelUI();

            Assert.Equal(1, ui.ShowUI(0, "RPTC analysis"));
            // Cancelling leaves no report control behind.
            Assert.Null(ui.ReportControl);
        }

        [Fact]
        public void SettingsForm_Filters_ReloadFromTheListsTheyDependOn()
        {
            using (var form = NewSettings(null, null))
            {
                // LoadDistricts is called by hand after ticking the region, and it reloads the
                // districts to only those under the ticked region: 11 and 12. They are sorted
                // because the load order is not part of the check.
                Check(form.regionsTree, "Центр");
                form.LoadDistricts();
                Assert.Equal(new[] { 11, 12 }, Column<int>(form.districtsTree, "District_Id").OrderBy(x => x));

                // Ticking one district and calling LoadCities leaves two cities.
                Check(form.districtsTree, "Московская обл.");
                form.LoadCities();
                Assert.Equal(2, Column<string>(form.citiesTree, "City_name").Count());
                // The list shrinks to one city with no Load call, so setting isCityEdit reloads
                // the city tree by itself.
                form.isCityEdit.Checked = true;
                Assert.Equal(new[] { "Подольск" }, Column<string>(form.citiesTree, "City_name"));
                // The staff tree, read straight from its DataTable, is expected as ID/LEVEL pairs
                // in this order, top level (4) first.
                Assert.Equal(new[] { "10/4", "101/3", "1012/2", "1011/2" }, ((DataTable)form.personalTree.DataSource).AsEnumerable().Select(r => r["ID"] + "/" + r["LEVEL"]));

                // Selecting the "Off trade" channel leaves the staff tree empty under these
                // filters.
                form.chanelTypeEdit.SelectedIndex = form.chanelTypeEdit.FindStringExact("Off trade");
                Assert.Empty(Column<int>(form.personalTree, "ID"));

                // Going back to index 0 and ticking one level-2 person limits the distributors to
                // id 601.
                form.chanelTypeEdit.SelectedIndex = 0;
                Check(form.personalTree, "Волков В.В. (M2)");
                form.LoadDistributors();
                Assert.Equal(new[] { 601 }, Column<int>(form.distributorsTree, "ID"));

                // CreateReportSettings turns ticked nodes into id strings. A level with nothing
                // ticked, such as M3 here, gives an empty string, not null.
                ReportSettings settings = form.CreateReportSettings();
                Assert.Equal("1", settings.Regions);
                Assert.Equal("11", settings.Districs);
                Assert.Equal("1012", settings.M2);
                Assert.Equal("", settings.M3);
            }
        }

        [Fact]
        public void SettingsForm_CheckSettings_WantsTwoDifferentSKUs()
        {
            using (var form = NewSettings(null, null))
            {
                // CheckSettings returns the first failing message in this order: no SKU1, then no
                // SKU2, then the same product in both trees. It returns null once everything
                // passes.
                Assert.Equal(Rs.InvalidProductsNeedSelectSKU1, form.CheckSettings());
                Check(form.sku1Tree, "Zhiguli can");
                Assert.Equal(Rs.InvalidProductsNeedSelectSKU2, form.CheckSettings());
                Check(form.sku2Tree, "Zhiguli can");
                Assert.Equal(Rs.InvalidProducts, form.CheckSettings());
                // Check never unticks, so sku2 now has both nodes ticked. That pair no longer
                // matches sku1, and the settings pass.
                Check(form.sku2Tree, "Cola PET");
                Assert.Null(form.CheckSettings());
            }
        }

        [Fact]
        public void GetInDataTable_AveragesEachOutletsChecksWithinTheFilters()
        {
            ReportSettings settings;
            // SKU2 is a group caption here, not a single product, and the region filter is ticked
            // before the settings are created.
            using (var form = NewSettings("Zhiguli 0.5 glass", "Soft drinks"))
            {
                Check(form.regionsTree, "Юг");
                settings = form.CreateReportSettings();
            }
            // GetInDataTable returns one row per outlet, and every row must fall inside the ticked
            // region.
            DataTable table = DataAccessProvider.GetInDataTable(settings);

            Assert.NotEmpty(table.Rows);
            Assert.All(table.AsEnumerable(), r => Assert.Equal("Юг", r.Field<string>("Region_name")));
            using (var connection = new SqlConnection(db.ConnectionString))
            {
                connection.Open();
                // Each outlet's PTC2SKU2 must equal SQL's ROUND(AVG(PTC), 2) over November for
                // product 2001. An outlet with no checks makes AVG return NULL, which arrives as
                // DBNull and is expected as a null decimal.
                foreach (DataRow row in table.Rows)
                {
                    var command = new SqlCommand("SELECT ROUND(AVG(PTC), 2) FROM RPTC_PriceCheck WHERE OL_id = @ol AND Product_id = @p AND CheckDate BETWEEN @b AND @e", connection);
                    command.Parameters.AddWithValue("@ol", Convert.ToInt32(row["ТТ"]));
                    command.Parameters.AddWithValue("@p", 2001);
                    command.Parameters.AddWithValue("@b", "2026-11-01");
                    // The 23:59:59 end bound keeps checks made during the last day of November
                    // inside BETWEEN.
                    command.Parameters.AddWithValue("@e", "2026-11-30 23:59:59");
                    object expected = command.ExecuteScalar();
                    Assert.Equal(expected == DBNull.Value ? (decimal?)null : Convert.ToDecimal(expected), row.Field<decimal?>("PTC2SKU2"));
                }
            }
        }

        [Fact]
        public void TableTab_CountsOutletsInBandsOfStepAroundEachPTC()
        {
            var source = new DataTable();
            // There are three outlets. Period 1 of SKU2 is null for all of them, which tests bands
            // with an empty population.
            foreach (var name in new[] { "PTC1SKU1", "PTC2SKU1", "PTC1SKU2", "PTC2SKU2" }) source.Columns.Add(name, typeof(decimal));
            source.Rows.Add(12.1m, 20m, null, 14m);
            source.Rows.Add(22.5m, 27.5m, null, 15m);
            source.Rows.Add(27.3m, 24m, null, 16m);
            var tab = new V_Table1Tab();
            // With Step 5, each price is placed on a multiple of 5. For example, 12.1 goes to band
            // 10 and 14 goes to band 15.
            tab.SetReportSetting(new ReportSettings { Step = 5 });

            tab.SetSource(source);

            // The bands run from 10 to 30 without gaps, covering every price in all four columns.
            Assert.Equal(new[] { 10m, 15m, 20m, 25m, 30m }, tab.viewData.AsEnumerable().Select(r => r.Field<decimal>("PTC")));
            DataRow band25 = tab.viewData.Rows[3];
            // Period-1 SKU1 prices 22.5 and 27.3 both fall in band 25, so a price exactly halfway
            // goes to the upper band. The share is 2 of 3 outlets, or 66.67 percent.
            Assert.Equal(2m, band25.Field<decimal>("ST1SKU1POC#"));
            Assert.Equal(200m / 3, band25.Field<decimal>("ST1SKU1POC%"), 10);
            // Period-2 SKU1: price 20 lands in band 20 and 27.5 rounds up into band 30, one outlet
            // each.
            Assert.Equal(1m, tab.viewData.Rows[2].Field<decimal>("ST2SKU1POC#"));
            Assert.Equal(1m, tab.viewData.Rows[4].Field<decimal>("ST2SKU1POC#"));
            // A column where every price is null gives 0 percent rather than failing on a zero
            // count.
            Assert.Equal(0m, band25.Field<decimal>("ST1SKU2POC%"));
        }

        [Fact]
        public void PolynomHelper_FitsACubicExactlyAndNeedsFourDistinctPrices()
        {
            var table = new DataTable();
            table.Columns.Add("PTC", typeof(decimal));
            table.Columns.Add("Y", typeof(decimal));
            // The five points lie on y = x³ − 2x² + 3x + 4, so a cubic fits them exactly. At x = 6
            // the curve gives 216 − 72 + 18 + 4 = 166.
            foreach (var x in new[] { 1m, 2m, 3m, 4m, 5m }) table.Rows.Add(x, x * x * x - 2 * x * x + 3 * x + 4);
            var helper = new PolynomHelper();

            helper.CalcCoeficients(table, "PTC", "Y");

            // The result is rounded to six places to absorb rounding error from solving the fit.
            Assert.Equal(6m * 6 * 6 - 2 * 6 * 6 + 3 * 6 + 4, Math.Round(helper.GetTrendParamValue(6), 6));
            var few = new PolynomHelper();
            // With only three points, GetTrendParamValue returns 0 instead of a fitted value.
            few.CalcCoeficients(table.AsEnumerable().Take(3).CopyToDataTable(), "PTC", "Y");
            Assert.Equal(0m, few.GetTrendParamValue(6));
        }

        [Fact]
        public void ExportAll_WritesEveryTabToTheFile_AndPrintAddsNoBlocks()
        {
            // The static SettingsForm is filled, shown and accepted before the control is created,
            // just as ShowUI's confirmed path leaves it.
            AllerelUIControl.SettingsForm = NewSettings("Zhiguli bottle", "Zhiguli can");
            AllerelUIControl.SettingsForm.Show();
            ((Button)AllerelUIControl.SettingsForm.AcceptButton).PerformClick();
            AllerelUIControl.SettingsForm.Close();
            var control = new AllerelUIControl();
            // A unique temp name keeps test runs from clashing, and the finally block deletes the
            // file even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "rptc_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                control.ExportAll(ExportToType.Csv, file);
                string text = File.ReadAllText(file);
                // One CSV must hold the captions of the summary, table and chart tabs, plus the
                // "greaterZero" text.
                Assert.Contains(Rs.Summary, text);
                Assert.Contains(Rs.V_Table1, text);
                Assert.Contains(Rs.Charts, text);
                Assert.Contains("greaterZero", text);
            }
            finally { File.Delete(file); }

            // Export to Bmp throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => control.ExportAll(ExportToType.Bmp, file));
            // The preview window that PrintAll opens is closed as soon as it shows. The result
            // must carry no printable links.
            Forms.WhenShown<DevExpress.XtraPrinting.Preview.PrintPreviewFormEx>(preview => preview.Close());
            Assert.Equal(0, control.PrintAll().Links.Count);
        }
    }
}
