/*
 * Tests the SV reports end to end against the test database for one month, From through To. Most
 * tests call a report's data provider directly and check a rule that its DataTable must keep, such
 * as column identities, filtering by merchandiser and period, or totals. The remaining tests drive
 * the settings form and SVReportUI, check the printed rows of the report controls, export a tab
 * page to CSV, and make one load fail on purpose. The "Database" collection makes xUnit run these
 * tests one at a time alongside other tests in that collection, which matters because one test
 * temporarily replaces the global connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraPrinting;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.DataProvider.Providers;
using Ixvonex.Reports.ModelDataProvider.Entities;
using Ixvonex.Reports.ModelDataProvider.Providers;
using Ixvonex.Reports.SVReport;
using Ixvonex.Reports.SVReport.UserControls;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SV reports (part 037, Ixvonex.Reports) against the database stand-in: March 2024 of its sample data.
    /// </summary>
    [Collection("Database")]
    public class SVReportsTests
    {
        static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        /// <summary>
        /// Builds bare Merchandiser objects with only Merch_id set, which is all the providers are
        /// given to filter by.
        /// </summary>
        static List<Merchandiser> Merchs(params int[] ids)
        {
            return ids.Select(id => new Merchandiser { Merch_id = id }).ToList();
        }

        /// <summary>
        /// All six ids are passed, including 104 and 106, which the provider test below shows are
        /// not of the report's activity types.
        /// </summary>
        static readonly List<Merchandiser> All = Merchs(101, 102, 103, 104, 105, 106);

        static IEnumerable<DataRow> Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>();
        }


        /// <summary>The lines of a CSV export of the link.</summary>
        internal static string[] Export(IPrint page)
        {
            // GetTempFileName creates an empty file, and the finally block deletes it even when
            // the export or the read throws.
            string file = Path.GetTempFileName();
            try
            {
                page.PrepareCompositeLink().PrintingSystem.ExportToCsv(file);
                return File.ReadAllLines(file);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the control does not implement IPrintable.
        /// </summary>
        static List<string[]> PrintRows(object control)
        {
            return ((IPrintable)control).GetPrintRows().ToList();
        }

        [Fact]
        public void TheChosenSvReportsOpenInTabsAndExport()
        {
            // The handler fills in the period and two reports and then presses the accept button;
            // it is registered before ShowUI because ShowUI is what opens the settings form.
            Forms.WhenShown<SVReportSettingsForm>(form =>
            {
                form.StartDate = From;
                form.EndDate = To;
                form.Reports = new List<ReportType> { ReportType.ActiveOutletsTop10, ReportType.TurnoverByTare };
                ((Button)form.AcceptButton).PerformClick();
            });
            var ui = new SVReportUI();
            Assert.Equal(0, ui.ShowUI(3702, "SV"));

            // The tab pages must come out in the same order as the chosen reports, and the first
            // tab holds the pivot.
            var pages = ((BaseReportUserControl)ui.ReportControl).TabControl.TabPages.Cast<ReportTabPage>().ToList();
            Assert.Equal(new[] { ReportType.ActiveOutletsTop10, ReportType.TurnoverByTare }, pages.Select(p => p.Report.RepType).ToArray());
            // The pivot's rows are the supervisors and merchandisers of report 3702 (M1 104 and 106 are of another activity type).
            var pivot = PrintRows(pages[0].Report.ContentControl);
            // Skip(1) drops the header row, and Distinct keeps the first occurrence of each value
            // in column 0, so the comparison also checks order: three supervisors, then the Grand
            // Total row.
            Assert.Equal(new[] { "Алексеев С.В.", "Борисов С.В.", "Власов С.В.", "Grand Total" }, pivot.Skip(1).Select(r => r[0]).Distinct());
            Assert.DoesNotContain(pivot, r => r[1] == "Жданов М.1" || r[1] == "Ильин М.1");
            Assert.True(PrintRows(pages[1].Report.ContentControl).Count > 2);

            // Exports the second tab; its first line is the report title, and the second line
            // holds the period.
            string[] lines = Export(pages[1]);
            Assert.Equal("Turnover by tare", lines[0]);
            Assert.Contains(From.ToShortDateString(), lines[1]);
            Assert.Contains(lines, l => l.Contains("Кеги"));
            ui.CloseUI();
        }

        [Fact]
        public void Top10PivotCountsEachOutletThatHasTheSkusOnce()
        {
            // Builds the report without the UI and populates it directly with the shared period
            // and merchandisers.
            var report = new ActiveOutletsTOP10Report { ReportStartDate = From, ReportEndDate = To, MerchandiserCollection = All };
            new ReportTabPage(report, "TOP10");
            report.PopulateReport();

            // Counts the distinct outlets that have the SKUs (rows whose OutletHasColumn is DBNull
            // are ignored) and compares that count, as text, with the last cell of the last
            // printed row, the pivot's grand total.
            var expected = Rows(new ActiveOutletsTOP10DataProvider().GetReportData(From, To, All)).Select(r => r["OutletHasColumn"]).Where(v => !(v is DBNull)).Distinct().Count();
            Assert.Equal(expected.ToString(), PrintRows(report.ContentControl).Last().Last());
        }

        [Fact]
        public void SvSettingsRejectAReversedPeriodAndAnEmptyReportList()
        {
            using (var form = new SVReportSettingsForm(3702))
            {
                form.StartDate = To;
                form.EndDate = From;
                // The reversed span is reported first, before the empty report list is checked;
                // once both are valid, CheckSettings returns null.
                Assert.Equal(Ixvonex.Reports.Localization.LocalizationProvider.GetText("Error_IncorrectSpan"), form.CheckSettings());
                form.StartDate = From;
                form.EndDate = To;
                Assert.Equal(Ixvonex.Reports.Localization.LocalizationProvider.GetText("Error_IncorrectReportSelection"), form.CheckSettings());
                form.Reports = new List<ReportType> { ReportType.VisitsAnalysis };
                Assert.Null(form.CheckSettings());
            }
        }

        [Fact]
        public void MerchandisersAndSupervisorsAreThoseOfTheReportsActivityTypes()
        {
            List<Merchandiser> merchs = new MerchandiserDataProvider().GetAll(3702);
            List<Supervisor> supervisors = new SupervisorDataProvider().GetAll(3702);

            Assert.Equal(new[] { 101, 102, 103, 105 }, merchs.Select(m => m.Merch_id).OrderBy(id => id));
            Assert.Equal(new[] { 201, 202, 203 }, supervisors.Select(s => s.Supervisor_ID).OrderBy(id => id));
        }

        [Fact]
        public void UpdateTimeIsTheLoadOfTheDayAndTheSettingsUpdateTheData()
        {
            using (var provider = new UpdateInfoDataProvider())
            {
                // Single throws unless GetUpdTime returns exactly one entry for the day.
                Assert.Equal(new DateTime(2024, 3, 31, 6, 20, 0), provider.GetUpdTime(To).Single().LastUpdateDateTime);
            }
            using (var form = new SVReportSettingsForm(3702))
            {
                // The form is shown before the button is clicked, and the button is then found by
                // its caption; Single fails if no button or more than one button has that caption.
                form.Show();
                form.Controls.OfType<DevExpress.XtraEditors.SimpleButton>().Single(b => b.Text == "Обновить данные").PerformClick();
                // After the refresh, the status label must start with today's date in the short
                // format of the current culture.
                Assert.Contains(form.Controls.OfType<Label>(), l => l.Text.StartsWith("Данные на " + DateTime.Today.ToShortDateString()));
            }
        }

        [Fact]
        public void ActiveOutletsTop10MarksOutletsThatOrderedTopSkus()
        {
            var table = new ActiveOutletsTOP10DataProvider().GetReportData(From, new DateTime(2024, 3, 5), All);

            // The shorter five-day period gives eight rows; outlets without the SKUs keep DBNull,
            // and the others carry their own outlet id in OutletHasColumn.
            Assert.Equal(8, table.Rows.Count);
            Assert.Contains(Rows(table), r => r["OutletHasColumn"] is DBNull);
            Assert.All(Rows(table).Where(r => !(r["OutletHasColumn"] is DBNull)), r => Assert.Equal(r["OutletIDColumn"], r["OutletHasColumn"]));
        }

        [Fact]
        public void CoverageAnalysisCountsVisitsAgainstThePlan()
        {
            var table = new CoverageAnalysisNewDataProvider().GetReportData(From, To, All);

            Assert.NotEmpty(table.Rows);
            // A row counts as a completed plan when visits reach the schedule: for example, 8
            // visits against 8 scheduled gives 1, and 7 against 8 gives 0. The (long) unboxing
            // casts also pin the column types, because a boxed int would throw on them.
            Assert.All(Rows(table), r => Assert.Equal((long)r["OutletVisitedNumberColumn"] >= (long)r["OLScheduleColumn"] ? 1L : 0L, r["OlCompletedPlanColumn"]));
        }

        [Fact]
        public void OldCoverageAnalysisCarriesTheOutletCardDate()
        {
            var table = new CoverageAnalysisDataProvider().GetReportData(From, To, Merchs(101));

            Assert.Equal(new DateTime(2022, 5, 10), Rows(table).First(r => (long)r["OutletIDColumn"] == 5001)["OutletCardDateColumn"]);
        }

        [Fact]
        public void FailedVisitsCountTheVisitsThatDidNotTakePlace()
        {
            var table = new FailedVisitsDataProvider().GetReportData(From, To, All);

            // The column is unboxed as int, unlike the long columns elsewhere, so the test also
            // fails if the column type changes. The failed visits add up to six, and every row
            // must give an inaccessibility reason.
            Assert.Equal(6, Rows(table).Sum(r => (int)r["FailedVisitsCountColumn"]));
            Assert.All(Rows(table), r => Assert.False(r["InaccessibilityReasonColumn"] is DBNull));
        }

        [Fact]
        public void OutletBaseCountsTheOutletsEquipment()
        {
            var row = Rows(new OutletBaseDataProvider().GetReportData(From, To, Merchs(101))).Single(r => (long)r["OutletIDColumn"] == 5002);

            // Assert.Equal compares the boxed cell with an int, so this holds only if the column
            // is typed int and the value is 2.
            Assert.Equal(2, row["FridgeNumberColumn"]);
            Assert.Equal(1, row["CoolerNumberColumn"]);
            Assert.True((decimal)row["CurMonthBottledSalesColumn"] > (decimal)row["PrevMonthBottledSalesColumn"]);
        }

        [Fact]
        public void ProductsMotionSplitsOrdersIntoOverOrderedAndWithoutOrder()
        {
            var table = new ProductsMotionDataProvider().GetReportData(From, To, All);

            Assert.NotEmpty(table.Rows);
            // The identity that must hold for every row is ordered minus sold-of-ordered equals
            // over-ordered minus without-order: for example, 10 − 7 = 3 = 5 − 2.
            Assert.All(Rows(table), r => Assert.Equal(
                (decimal)r["OrderedProductVolumeColumn"] - (decimal)r["SaledOrderedProductVolumeColumn"],
                (decimal)r["OverOrderedColumn"] - (decimal)r["WithoutOrderColumn"]));
        }

        [Fact]
        public void RoutesByOutletsGiveEveryVisitWithItsDuration()
        {
            var table = new RoutesByOutletsDataProvider().GetReportData(From, To, Merchs(105));

            Assert.NotEmpty(table.Rows);
            // The times are stored as strings, so they are parsed before the subtraction: for
            // example, a begin time of 09:15 and an end time of 09:40 must have a duration of
            // 00:25.
            Assert.All(Rows(table), r => Assert.Equal(TimeSpan.Parse((string)r["EndTimeColumn"]) - TimeSpan.Parse((string)r["BeginTimeColumn"]), TimeSpan.Parse((string)r["DurationColumn"])));
        }

        [Fact]
        public void StockturnAnalysisKeepsToTheChosenMerchandisersAndPeriod()
        {
            // The period starts on the tenth, so the result must include only the two chosen
            // merchandisers and only dates from the tenth through To.
            var table = new StockturnAnalysisDataProvider().GetReportData(new DateTime(2024, 3, 10), To, Merchs(101, 105));

            Assert.Equal(new[] { "Григорьев М.1", "Зуев М.1" }, Rows(table).Select(r => (string)r["MerchandiserNameColumn"]).Distinct().OrderBy(n => n));
            Assert.All(Rows(table), r => Assert.InRange((DateTime)r["DateColumn"], new DateTime(2024, 3, 10), To));
        }

        [Fact]
        public void TurnoverByMoneyKeepsToTheChosenMerchandisers()
        {
            var table = new TurnoverByMoneyDataProvider().GetReportData(From, new DateTime(2024, 3, 7), Merchs(101, 103));

            Assert.Equal(new long[] { 5001, 5005, 5006 }, Rows(table).Select(r => (long)r["OutletIDColumn"]).Distinct().OrderBy(id => id));
            // TurnoverDZColumn must equal DZ divided by sales, rounded to two places: for example,
            // 1234.5 / 1000 = 1.2345, which rounds to 1.23. A zero in sales would throw
            // DivideByZeroException here.
            Assert.All(Rows(table), r => Assert.Equal(Math.Round((decimal)r["DZColumn"] / (decimal)r["SalesInMoneyColumn"], 2), r["TurnoverDZColumn"]));
        }

        [Fact]
        public void TurnoverByTareGivesBottlesAndKegs()
        {
            var table = new TurnoverByTareDataProvider().GetReportData(From, To, All);

            Assert.Equal(new[] { "Кеги", "Стеклотара" }, Rows(table).Select(r => (string)r["TareTypeColumn"]).Distinct().OrderBy(t => t));
        }

        [Fact]
        public void VisitCommentsAnalysisListsVisitsWithAReasonOrComment()
        {
            var table = new VisitCommentsAnalysisDataProvider().GetReportData(From, To, All);

            Assert.NotEmpty(table.Rows);
            // A row is allowed as long as at least one of the reason, not-visited comment or visit
            // comment is present.
            Assert.All(Rows(table), r => Assert.False(r["ReasonColumn"] is DBNull && r["NotVisitedCommentsColumn"] is DBNull && r["CommentsByVisitColumn"] is DBNull));
        }

        [Fact]
        public void VisitsAnalysisCountsEffectiveVisitsWithinVisits()
        {
            var table = new VisitsAnalysisDataProvider().GetReportData(From, To, All);

            // Effective visits must lie between zero and the number of visits, inclusive.
            Assert.All(Rows(table), r => Assert.InRange((long)r["OutletVisitedIsEffectiveColumn"], 0L, (long)r["OutletVisitedNumberColumn"]));
        }

        [Fact]
        public void NewVisitsAnalysisCountsPlannedVisitsMade()
        {
            var row = Rows(new VisitsAnalysisNewDataProvider().GetReportData(From, To, Merchs(101))).Single(r => (long)r["OutletIDColumn"] == 5001);

            Assert.Equal(7L, row["OutletVisitedNumberColumn"]);
            Assert.Equal(8L, row["OLScheduleColumn"]);
            Assert.Equal(7L, row["PLANNEDColumn"]);
        }

        [Fact]
        public void AFailedLoadNamesTheReport()
        {
            string saved = HostConfiguration.DBSqlConnection;
            try
            {
                // Points the global connection at a port on the loopback address, with a
                // two-second timeout and pooling off, so the load is expected to fail quickly.
                HostConfiguration.DBSqlConnection = "Data Source=127.0.0.1,1;Initial Catalog=LDB;User ID=u;Password=p;Connect Timeout=2;Pooling=false";
                // The connection string is reset from HostConfiguration here and again in the
                // finally block, so later tests in the collection get the saved connection back.
                DataAccessLayer.SetConnectionStringToDefault();

                // Assert.Throws requires exactly SystemException, not a subclass, and the message
                // must name the report before the underlying error.
                var ex = Assert.Throws<SystemException>(() => new TurnoverByTareDataProvider().GetReportData(From, To, All));
                Assert.StartsWith("Error while building report TurnoverByTare: ", ex.Message);
            }
            finally
            {
                HostConfiguration.DBSqlConnection = saved;
                DataAccessLayer.SetConnectionStringToDefault();
            }
        }
    }
}
