/*
 * Exercises the KA trade M1/M2 daily report through the host. A WhenShown callback fills the
 * settings dialog, ShowUI builds the control, and the control is placed on a visible form so its
 * grids are created and laid out. The tests read each tab's underlying DataTable, call the grid's
 * private cell-style handler directly to check colouring, and reach the base control's private
 * export and print methods through reflection. Every test that opens the control closes its host
 * form at the end. The remaining tests use a bare SettingsForm to check recalculation and the run
 * checks on user level and period.
 */
extern alias KaTradeM1M2Daily;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using KaTradeM1M2Daily::CyvaLia;
using KaTradeM1M2Daily::SyraRix.EVDATRA.KaTradeM1M2Daily;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>KA trade M1/M2 daily (part 027) against the database stand-in: report 2701, March 2024, supervisor Алексеев С.В. (201).</summary>
    [Collection("Database")]
    public class KaTradeM1M2DailyTests
    {
        private static void Choose(ComboBox combo, string text)
        {
            // FindIndex gives -1 for text that is not in the list, and that clears the selection
            // instead of failing here.
            combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == text);
        }

        /// <summary>Opens the report from the host's side: the settings dialog filled and accepted, the control shown.</summary>
        private static AllerelUIControl Open(string m1, out string info, string m2 = "Алексеев С.В.")
        {
            // The info label is read inside the callback, because pressing OK closes the dialog.
            string shown = null;
            Forms.WhenShown<SettingsForm>(form =>
            {
                form.dateFrom.DateTime = new DateTime(2024, 3, 1);
                form.dateTo.DateTime = new DateTime(2024, 3, 31);
                Choose(form.cmbM2, m2);
                Choose(form.cmbM1, m1);
                shown = form.lblInfo.Text;
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(2701, "KA M1/M2"));
            var control = (AllerelUIControl)ui.ReportControl;
            // Showing a host form gives the control a parent and a size; the grid views depend on
            // this, and FindForm().Close() at the end of each test needs the parent.
            var host = new Form { Width = 1000, Height = 700 };
            host.Controls.Add(control);
            host.Show();
            info = shown;
            return control;
        }

        private static BaseTab Tab(AllerelUIControl control, string text)
        {
            // Cast throws if any page is not a BaseTab, and Single throws if the title is missing
            // or repeated.
            return control.TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == text);
        }

        [Fact]
        public void SupervisorsDailyReportShowsTheOutletsByDayWithMissedVisitsGreyAndTheM2Totals()
        {
            string info;
            var control = Open("Все", out info);
            Assert.Contains("ООО Дистрибуция Центр", info);
            // The label must carry both the distributor line and a working-day count of 20 for the
            // chosen month.
            Assert.Contains("Рабочий день: 20", info);

            BaseTab daily = Tab(control, "M1 по дням");
            var view = (GridView)daily.GetGrid(0).GridControl.DefaultView;
            DataTable rows = ((DataView)view.DataSource).Table;
            Assert.Equal(new[] { "Гастроном №3", "Продукты у дома", "Киоск на остановке" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["OLName"]));
            // A colour column shows no text; a planned visit not made (0) is grey.
            int row = rows.Rows.IndexOf(rows.Select("OLName = 'Продукты у дома'")[0]);
            // Day columns are the ones whose names are all digits; the first one holding 0 for
            // this outlet is taken as the missed day.
            string missedDay = rows.Columns.Cast<DataColumn>().First(c => c.ColumnName.All(char.IsDigit) && Equals(rows.Rows[row][c], 0)).ColumnName;
            // A colour column shows no text, so the cell displays an empty string even though its
            // value is 0.
            Assert.Equal(string.Empty, view.GetRowCellDisplayText(row, view.Columns[missedDay]));
            // The event args are built by hand with a fresh appearance and the cell value 0, so
            // any colour found afterwards was set by the handler.
            var style = new RowCellStyleEventArgs(row, view.Columns[missedDay], 0, new DevExpress.Utils.AppearanceObject());
            // The handler is private, so reflection calls it with the view as sender, just as the
            // grid would.
            typeof(AllerelUIControl).GetMethod("DailikPage_RowCellStyle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { view, style });
            Assert.Equal(Color.Gainsboro, style.Appearance.BackColor);

            DataTable totals = ((DataView)Tab(control, "M2 итоги").GetGrid(0).DefaultView.DataSource).Table;
            // The totals tab has one row per M1 of the supervisor, in this order.
            Assert.Equal(new[] { "Григорьев М.1", "Дмитриев М.1" }, totals.Rows.Cast<DataRow>().Select(r => (string)r["M1"]));
            // Closing the shown, non-modal host form also disposes the control, so nothing carries
            // over to the next test.
            control.FindForm().Close();
        }

        [Fact]
        public void ChosenMerchandiserNarrowsTheDailyTabToHisOutletsWhichAreExportedAndPrinted()
        {
            string info;
            var control = Open("Дмитриев М.1", out info);
            BaseTab daily = Tab(control, "M1 по дням");
            DataTable rows = ((DataView)daily.GetGrid(0).DefaultView.DataSource).Table;
            Assert.Equal(new[] { "Киоск на остановке" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["OLName"]));

            // The .xlsx ending is appended so the exported file gets the Excel extension.
            string file = Path.GetTempFileName() + ".xlsx";
            // ExportPage is private; it takes the page, the format and the target path.
            typeof(BaseReportUserControl).GetMethod("ExportPage", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { daily, ExportToType.Xlsx, file });
            using (var stream = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // Every cell of every non-empty row on the first sheet is turned into text, so the
                // test does not depend on where the name lands; LastRowNum is zero-based, hence
                // the +1.
                Assert.Contains("Киоск на остановке", Enumerable.Range(0, sheet.LastRowNum + 1).Select(sheet.GetRow).Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()));
            }
            File.Delete(file);

            string printed = null;
            // The timer ticks on the UI message loop, so it can find, read and close the preview
            // while PrintSelected is still showing it.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // A visible form that holds a TextBox is taken to be the preview.
                var preview = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Visible && f.Controls.OfType<TextBox>().Any());
                // Until the preview appears, each tick returns and polling goes on.
                if (preview == null) return;
                // The timer is stopped before the preview closes, so a later tick cannot act on
                // another form.
                timer.Stop();
                printed = preview.Controls.OfType<TextBox>().Single().Text;
                preview.Close();
            };
            timer.Start();
            typeof(BaseReportUserControl).GetMethod("PrintSelected", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, null);
            Assert.Contains("Киоск на остановке", printed);
            control.FindForm().Close();
        }

        [Fact]
        public void DailyTabOfAllTheSupervisorsMerchandisersListsOnlyTheWorkingKAOnes()
        {
            string info;
            var control = Open("Все", out info, "Борисов С.В.");
            DataTable rows = ((DataView)Tab(control, "M1 по дням").GetGrid(0).DefaultView.DataSource).Table;
            // Distinct reduces the rows to the merchandisers present, and only one qualifies for
            // this supervisor.
            Assert.Equal(new[] { "Егорова М.1" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["M1"]).Distinct());
            control.FindForm().Close();
        }

        [Fact]
        public void RecalculationShowsTheNewUpdateTime()
        {
            using (var form = new SettingsForm())
            {
                // The form is shown so its controls exist before the button is clicked.
                form.Show();
                form.dateTo.DateTime = new DateTime(2024, 2, 29);
                // The lower bound starts one second early, so a time shown without fractions of a
                // second still passes.
                DateTime before = DateTime.Now.AddSeconds(-1);
                form.btnRecalc.PerformClick();
                // The update time is taken from the last line of the label.
                Assert.True(DateTime.Parse(form.lblInfo.Text.Split('\n').Last()) >= before);
            }
        }

        [Fact]
        public void RunCheckRefusesALoginWithoutTheReportLevel()
        {
            using (var form = new SettingsForm())
            {
                // The connection string is global, so the finally block restores it whatever the
                // assertion does, and the other tests keep the original login.
                string own = HostConfiguration.DBSqlConnection;
                try
                {
                    // Replace changes nothing unless the string contains exactly this login text,
                    // and in that case the assertion fails.
                    HostConfiguration.DBSqlConnection = own.Replace("User ID=tester", "User ID=rpi_viewer");
                    Assert.Equal("Построение отчетов EVDATRA KA недоступно пользователю rpi_viewer", form.SettingsError());
                }
                finally
                {
                    HostConfiguration.DBSqlConnection = own;
                }
            }
        }

        [Fact]
        public void PeriodEndingBeforeItStartsIsRefused()
        {
            using (var form = new SettingsForm())
            {
                form.dateFrom.DateTime = new DateTime(2024, 3, 10);
                form.dateTo.DateTime = new DateTime(2024, 3, 9);
                // The message is compared with the resource text, so the assertion follows
                // whatever the resources hold.
                Assert.Equal(KaTradeM1M2Daily::SyraRix.EVDATRA.KaTradeM1M2Daily.Properties.Resources.Error_Date, form.SettingsError());
                form.dateTo.DateTime = new DateTime(2024, 3, 10);
                // A period whose start and end fall on the same day is accepted.
                Assert.Null(form.SettingsError());
            }
        }
    }
}
