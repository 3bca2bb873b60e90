/*
 * Covers the M1/M2 on trade report. Each test opens it through ShowUI, with a WhenShown callback
 * filling the settings dialog for one supervisor and one day and choosing the morning or evening
 * option, which decides which tabs are built. The tests read the grids' DataTables and edit marks
 * through the grid view. They save through the control or the toolbar and query the database
 * directly through DataAccessLayer to see what was written. Rows a test adds or changes in the
 * shared database are deleted afterwards, and recalculation runs again, so the other tests in the
 * collection start from the same data. Export, print-all and the settings checks use reflection
 * and a bare settings form.
 */
extern alias M1M2OnTrade;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting.Preview;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using M1M2OnTrade::CyvaLia;
using M1M2OnTrade::Ixvonex.Reports.allerelM1M2OnTrade;
using M1M2OnTrade::Ixvonex.Reports.allerelM1M2OnTrade.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>M1/M2 on trade (part 021) against the database stand-in: report 103, supervisor Власов С.В. (203) on 5 March 2024.</summary>
    [Collection("Database")]
    public class M1M2OnTradeTests
    {
        /// <summary>
        /// Every open, save and clean-up below uses this one day; the SQL strings repeat it as a
        /// literal, so the two must change together.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 5);

        /// <summary>Fills the settings dialog once ShowDialog has shown it and presses OK.</summary>
        private static void WhenSettingsShown(Action<allerelM1M2OnTradeSettingsForm> fill)
        {
            // The handler is registered before ShowUI so it runs once the dialog is shown; the
            // caller's fill runs before OK is pressed.
            Forms.WhenShown<allerelM1M2OnTradeSettingsForm>(form =>
            {
                fill(form);
                form.btnOk.PerformClick();
            });
        }

        private static void Choose(ComboBox combo, string text)
        {
            // Text that is not in the list gives -1 and leaves the combo unselected.
            combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == text);
        }

        private static AllerelUIControl Open(bool evening)
        {
            WhenSettingsShown(form =>
            {
                form.dateFrom.DateTime = Day;
                Choose(form.cmbM2, "Власов С.В.");
                // Index 1 of the time group is the evening option and index 0 the morning option.
                form.rgTime.SelectedIndex = evening ? 1 : 0;
            });
            var ui = new AllerelUI();
            // Any non-zero result from ShowUI fails the test before the cast.
            Assert.Equal(0, ui.ShowUI(103, "M1M2 on trade"));
            return (AllerelUIControl)ui.ReportControl;
        }

        private static DataTable Rows(BaseTab tab, int grid)
        {
            // grid is the grid's index on the tab; the Table of its DataView holds the rows behind
            // it.
            return ((DataView)tab.GetGrid(grid).DefaultView.DataSource).Table;
        }

        [Fact]
        public void MorningSettingsOpenThePlanTabsWithTheSupervisorsOutletsAndTheTabComboBoxSwitchesTabs()
        {
            var control = Open(false);
            var tabs = control.TabControl.TabPages.Cast<BaseTab>().ToList();
            Assert.Equal(new[] { "M1_A Итоги", "M1_B Отметки" }, tabs.Select(t => t.Text));
            // Merchandisers 105 and 106 of supervisor 203, each with their route outlets and the day's marks.
            DataTable marks = Rows(tabs[1], 1);
            Assert.Equal(new[] { "Мини-маркет Море", "Пивной бар Волна" }, marks.Rows.Cast<DataRow>().Select(r => (string)r["OLName"]));
            // The first outlet already has the EvdaTraBSM mark and the second does not, which the
            // edit tests below rely on.
            Assert.Equal(new[] { true, false }, marks.Rows.Cast<DataRow>().Select(r => (bool)r["EvdaTraBSM"]));

            // The tab-switching combo is the only ComboBox inside the control's flow panels, and
            // it has one item per tab.
            var combo = control.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<ComboBox>()).Single();
            Assert.Equal(2, combo.Items.Count);
            combo.SelectedIndex = 1;
            // Selecting an item switches the tab control to the page at the same index.
            Assert.Same(tabs[1], control.TabControl.SelectedTabPage);
        }

        [Fact]
        public void EveningSettingsAddTheDayTabWithNoMarkCellsGreyed()
        {
            var control = Open(true);
            var dayTab = control.TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == "M1_C По дням");
            // Length is the number of grids on the tab; the grid with the M1 column is found by
            // name, so the order of the grids does not matter.
            Assert.Equal(2, dayTab.Length);
            int m1Grid = Rows(dayTab, 0).Columns.Contains("M1 отметки") ? 0 : 1;
            // Day columns are named by the day of the month, so the chosen day, the 5th, is column
            // "5", and it holds 1 for this merchandiser.
            Assert.Equal(1, Rows(dayTab, m1Grid).Select("[M1 отметки] = 'Зуев М.1'")[0]["5"]);
            var view = (GridView)dayTab.GetGrid(m1Grid).GridControl.DefaultView;
            // Column "6", the day after the chosen one, is passed with a null value, and the
            // handler paints it grey.
            var styled = new RowCellStyleEventArgs(0, view.Columns["6"], null, new DevExpress.Utils.AppearanceObject());
            // The handler is private, so reflection calls it with the view as sender.
            typeof(AllerelUIControl).GetMethod("M1C_RowCellStyle", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { view, styled });
            Assert.Equal(System.Drawing.Color.Gainsboro, styled.Appearance.BackColor);
        }

        [Fact]
        public void EditedMarkIsSavedAndTheDailyPlanTakesTheOutletsMarkedM1()
        {
            var control = Open(false);
            var sheet = control.TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == "M1_B Отметки");
            var view = sheet.GetGrid(1).DefaultView;
            // Row 1 is the second outlet, which had no mark; setting it makes the control report
            // unsaved data.
            view.SetRowCellValue(1, "EvdaTraBSM", true);
            Assert.True(control.HasUnsavedData());
            Assert.True(control.SaveUnsavedData());

            // The daily plan is rebuilt from the marks, so both marked outlets appear, in OL_id
            // order.
            DataAccessProvider.SaveDailyPlan(Day, 203);
            DataTable plan = DataAccessLayer.ExecuteQuery("SELECT Merch_id, OL_id FROM M1M2_DailyPlan WHERE Supervisor_id = 203 AND Date = '2024-03-05' ORDER BY OL_id").Tables[0];
            Assert.Equal(new long[] { 5007, 5008 }, plan.Rows.Cast<DataRow>().Select(r => Convert.ToInt64(r["OL_id"])));
            // The mark written above is deleted so the second outlet is unmarked again for the
            // other tests.
            DataAccessLayer.ExecuteNonQuery("DELETE FROM M1M2_Mark WHERE OL_id = 5008 AND Date = '2024-03-05'");
        }

        [Fact]
        public void ToolbarSaveWritesTheEditedMarkSoThatItSurvivesRefresh()
        {
            var control = Open(false);
            var sheet = control.TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == "M1_B Отметки");
            // The sheet is selected so the toolbar commands act on it.
            control.TabControl.SelectedTabPage = sheet;
            sheet.GetGrid(1).DefaultView.SetRowCellValue(1, "EvdaTraBSM", true);
            // The timer closes any form whose type name contains MessageBox, so a box shown by
            // save or refresh cannot block the test.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) => { foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.Close(); };
            timer.Start();
            try
            {
                ((DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).PerformClick();
                ((DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnRefresh", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).PerformClick();
                // Refresh reloads the sheet, so reading true here shows that the save reached the
                // database.
                Assert.Equal(true, Rows(sheet, 1).Rows[1]["EvdaTraBSM"]);
            }
            finally
            {
                timer.Dispose();
                // The mark is deleted in finally, so the second outlet is unmarked again even if
                // an assertion fails.
                DataAccessLayer.ExecuteNonQuery("DELETE FROM M1M2_Mark WHERE OL_id = 5008 AND Date = '2024-03-05'");
            }
        }

        [Fact]
        public void EveningMarksTabSumsEachOutletsVisitsAndMarks()
        {
            var control = Open(true);
            var sheet = control.TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == "M1_B Отметки");
            DataTable outlets = Rows(sheet, 0);
            // Each outlet becomes one string of name, visits, M1 marks and M2 marks, so one
            // comparison checks both the order and the values.
            Assert.Equal(new[] { "Мини-маркет Море|1|1|0", "Пивной бар Волна|0|0|0" },
                outlets.Rows.Cast<DataRow>().Select(r => string.Join("|", r["ТТ"], r["Визиты"], r["Отметки M1"], r["Отметки M2"])));
        }

        [Fact]
        public void RecalculationBringsNewVisitsIntoTheReport()
        {
            // The visit gets a fixed id so the finally block can delete exactly this row.
            DataAccessLayer.ExecuteNonQuery("INSERT INTO SV_Visits (Visit_id, Merch_id, OL_id, VisitDate, IsVisited) VALUES (99021, 106, 5008, '2024-03-05', 1)");
            try
            {
                // The inserted visit shows in the report only after RecalculateData has run for
                // that day.
                DataAccessProvider.RecalculateData(Day);
                DataTable outlets = Rows(Open(true).TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == "M1_B Отметки"), 0);
                Assert.Equal(1, outlets.Rows.Cast<DataRow>().Single(r => (string)r["ТТ"] == "Пивной бар Волна")["Визиты"]);
            }
            finally
            {
                DataAccessLayer.ExecuteNonQuery("DELETE FROM SV_Visits WHERE Visit_id = 99021");
                // Recalculating after the delete puts the computed data back to what the other
                // tests expect.
                DataAccessProvider.RecalculateData(Day);
            }
        }

        [Fact]
        public void M2MarkIsEditableOnlyWhereTheOutletHasAnM1Mark()
        {
            var control = Open(false);
            var sheet = control.TabControl.TabPages.Cast<BaseTab>().Single(t => t.Text == "M1_B Отметки");
            var view = sheet.GetGrid(1).DefaultView;
            // The first outlet gets the EvdaTraSD mark before the editor for EvdaTraBSM is opened
            // on the same row.
            view.SetRowCellValue(0, "EvdaTraSD", true);
            view.FocusedRowHandle = 0;
            view.FocusedColumn = view.Columns["EvdaTraBSM"];
            view.ShowEditor();
            // Opening the M1 mark of a marked outlet clears its M2 mark.
            Assert.Equal(false, view.GetRowCellValue(0, "EvdaTraSD"));
        }

        [Fact]
        public void TabIsExportedToEachTypeAndAllTabsArePrintedInOnePreview()
        {
            var control = Open(false);
            var page = control.TabControl.TabPages.Cast<XtraTabPage>().Single(t => t.Text == "M1_B Отметки");
            MethodInfo export = typeof(BaseReportUserControl).GetMethod("ExportPage", BindingFlags.NonPublic | BindingFlags.Instance);
            // Each format is written to a fresh temp file; the only check is that the file is not
            // empty, and the failure message names the format.
            foreach (var type in new[] { ExportToType.Rtf, ExportToType.Excel, ExportToType.Xlsx })
            {
                // GetTempFileName creates an empty file, so a length above zero shows that the
                // export wrote to it.
                string file = Path.GetTempFileName();
                export.Invoke(control, new object[] { page, type, file });
                Assert.True(new FileInfo(file).Length > 0, type.ToString());
                File.Delete(file);
            }

            var printAll = (DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnPrintAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            // Print-all must be visible for this report before it is clicked.
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Always, printAll.Visibility);
            printAll.PerformClick();
            // The preview is looked up among the open forms straight after the click, so print-all
            // must leave it open without blocking.
            var preview = Application.OpenForms.OfType<PrintPreviewFormEx>().Single();
            string text = preview.Controls.OfType<TextBox>().Single().Text;
            preview.Close();
            // Names from different tabs both appear in the one preview text, so all tabs were
            // printed together.
            Assert.Contains("Пивной бар Волна", text);
            Assert.Contains("Зуев М.1", text);
        }

        [Fact]
        public void SettingsNeedAnM2OrM1AndAPeriodThatDoesNotEndBeforeItStarts()
        {
            using (var form = new allerelM1M2OnTradeSettingsForm())
            {
                // A new form with neither an M2 nor an M1 chosen fails on that check first.
                Assert.Equal(M1M2OnTrade::Ixvonex.Reports.allerelM1M2OnTrade.Properties.Resources.SelectM2OrM1, form.SettingsError());
                Choose(form.cmbM2, "Борисов С.В.");
                Choose(form.cmbM1, "Егорова М.1");
                Assert.Null(form.SettingsError());
                // With the period option at index 1 the end date is checked, and an end one day
                // before the start is refused.
                form.rgPeriod.SelectedIndex = 1;
                form.dateFrom.DateTime = Day;
                form.dateTo.DateTime = Day.AddDays(-1);
                Assert.Equal(M1M2OnTrade::Ixvonex.Reports.allerelM1M2OnTrade.Properties.Resources.Error_Date, form.SettingsError());
            }
        }
    }
}
