/*
 * Runs the EVDATRA M1M2 report the way the host does, against the database shared by the
 * "Database" collection. Open registers a handler with Forms.WhenShown that fills SettingsForm and
 * presses OK when the dialog appears, then calls ShowUI and hosts the returned control in a new
 * window that each test disposes at its end. Sheets are found by their tab caption. Private
 * handlers on AllerelUIControl and private members of BaseReportUserControl are reached through
 * reflection and called with hand-built event args, so styling and merging can be checked without
 * painting. The plan test writes to the database and then sets the row back.
 */
extern alias EVDATRAM1M2;
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.PrintPreview;
using DevExpress.XtraTab;
using EVDATRAM1M2::CyvaLia;
using EVDATRAM1M2::EVDATRA.Reports.M1M2;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using Xunit;
using Resources = EVDATRAM1M2::EVDATRA.Reports.M1M2.Properties.Resources;

namespace Tests
{
    /// <summary>EVDATRA M1M2 (part 028) against the database stand-in: report 2801, supervisor Алексеев С.В. (201) on 20 March 2024.</summary>
    [Collection("Database")]
    public class EVDATRAM1M2Tests
    {
        /// <summary>
        /// The report date of all tests; the diary starts on 1 March of the same month.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 20);

        private static void Choose(ComboBox combo, string text)
        {
            // Picks the item by its text; when no item matches, FindIndex gives -1, which leaves
            // the combo with no selection.
            combo.SelectedIndex = combo.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == text);
        }

        /// <summary>Opens the report as the host does: the settings dialog (filled from a timer), then the control shown in a window.</summary>
        private static AllerelUIControl Open()
        {
            // The handler must be registered before ShowUI, which shows the settings dialog; the
            // M2 choice is made after the dates and before OK.
            Forms.WhenShown<SettingsForm>(form =>
            {
                form.dateReport.DateTime = Day;
                form.dateFrom.DateTime = new DateTime(2024, 3, 1);
                Choose(form.cmbM2, "Алексеев С.В.");
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            // ShowUI returns 0 when the report opened.
            Assert.Equal(0, ui.ShowUI(2801, "EVDATRA M1M2"));
            var control = (AllerelUIControl)ui.ReportControl;
            var host = new Form { Width = 1200, Height = 800 };
            control.Dock = DockStyle.Fill;
            host.Controls.Add(control);
            host.Show();
            // DoEvents lets the sheets load and lay out before the tests read their grids.
            Application.DoEvents();
            return control;
        }

        private static BaseTab Tab(AllerelUIControl control, string text)
        {
            // Single throws unless exactly one tab has this caption.
            return control.TabControl.TabPages.OfType<BaseTab>().Single(t => t.Text == text);
        }

        private static object Call(AllerelUIControl control, string method, params object[] args)
        {
            // The method is looked up by name as a non-public instance member of AllerelUIControl.
            // Private members of a base class are not found this way, which is why the members of
            // BaseReportUserControl below are fetched from that type.
            return typeof(AllerelUIControl).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, args);
        }

        [Fact]
        public void SettingsListTheOffTradeStaffAndTheWorkingDaysOfTheMonth()
        {
            // The form is built with the report id and never shown; its lists are filled on
            // construction.
            using (var form = new SettingsForm(2801))
            {
                Assert.Equal(new[] { "Алексеев С.В.", "Борисов С.В.", "Власов С.В." }, form.cmbM2.Items.Cast<object>().Select(i => i.ToString()));
                Choose(form.cmbM2, "Алексеев С.В.");
                // Choosing an M2 fills the M1 list, with Resources.All as its first entry.
                Assert.Equal(new[] { Resources.All, "Григорьев М.1", "Дмитриев М.1" }, form.cmbM1.Items.Cast<object>().Select(i => i.ToString()));
                form.dateReport.DateTime = Day;
                // March 2024 has 20 working days (8 March is a holiday); the 20th is the 13th of them.
                Assert.Contains(Resources.WorkDay + ": 13 / " + Resources.WorkDaysLeft + ": 7", form.lblInfo.Text);
            }
        }

        [Fact]
        public void ReportOpensTheM1AndM2SheetsAndAdjustsThem()
        {
            var control = Open();
            Assert.Equal(new[] { "M1 Анализ", "M1 Дневник", "M2 Персонал", "M2 Худшие ТТ", "M2 Рейтинг", "M2 План" },
                control.TabControl.TabPages.Cast<XtraTabPage>().Select(t => t.Text));

            // Route totals show their percentages as such and blank the outlet columns.
            var routes = (GridView)Tab(control, "M1 Анализ").GetGrid(1).GridControl.DefaultView;
            // First throws if no row of the route grid holds the total text for this route.
            int total = Enumerable.Range(0, routes.RowCount).First(r => routes.GetRowCellValue(r, "ФактимяТТ").ToString() == "Итого по маршруту Маршрут Химки");
            // Commas are replaced by points, so the check holds under cultures that write a
            // decimal comma.
            Assert.Equal("66.67%", routes.GetRowCellDisplayText(total, routes.Columns["ПроцентВизитов"]).Replace(',', '.'));
            Assert.Equal(string.Empty, routes.GetRowCellDisplayText(total, routes.Columns["ТипТТ"]));
            Assert.Equal("2", routes.GetRowCellDisplayText(total, routes.Columns["Визиты.Фактзапоследние4недели.Кол-вовизитов"]));

            // The worst outlet (5003) is bold in the route analysis.
            var style = new RowCellStyleEventArgs(0, routes.Columns["КодТТ"], 5003L, new AppearanceObject());
            Call(control, "AnalysisPage_RowCellStyle", routes, style);
            Assert.True(style.Appearance.Font.Bold);

            // The diary's KPI bands take their captions from the data.
            var diary = (BandedGridView)Tab(control, "M1 Дневник").GetGrid(0).GridControl.DefaultView;
            // Column "43" sits in a band whose caption comes from the data, under a parent band
            // captioned "KPI визитов".
            Assert.Equal("Эффективность 73%", ((BandedGridColumn)diary.Columns.ColumnByFieldName("43")).OwnerBand.Caption);
            Assert.Equal("KPI визитов", ((BandedGridColumn)diary.Columns.ColumnByFieldName("43")).OwnerBand.ParentBand.Caption);

            var chart = Tab(control, "M2 Рейтинг").GetGrid(0).ChartControl;
            // Both sides format the date with the current culture, so the check holds under any
            // culture.
            Assert.Equal("Рейтинг M1 по доле визитов на " + Day.ToShortDateString(), chart.Titles[0].Text);
            // FindForm returns the window created in Open; disposing it closes the report.
            control.FindForm().Dispose();
        }

        [Fact]
        public void DiaryShadesDaysOffTheRouteAndKpisThatDoNotApply()
        {
            var control = Open();
            var view = (BandedGridView)Tab(control, "M1 Дневник").GetGrid(0).GridControl.DefaultView;
            DataTable rows = (DataTable)view.GridControl.DataSource;
            // The index in the DataTable is turned into a row handle with GetRowHandle, because
            // the handler works with row handles.
            int kiosk = rows.Rows.IndexOf(rows.Select("Название = 'Киоск на остановке'")[0]);
            // Runs the diary style handler for one kiosk cell with a fresh appearance; Color.Empty
            // means the handler left the cell unshaded.
            Func<string, Color> shade = field =>
            {
                var e = new RowCellStyleEventArgs(view.GetRowHandle(kiosk), view.Columns.ColumnByFieldName(field), null, new AppearanceObject());
                Call(control, "DailikPage_RowCellStyle", view, e);
                return e.Appearance.BackColor;
            };
            // The kiosk is visited on Wednesdays; it is no shop, so the display KPI (43) is shaded and its empty cell set to 1.
            Assert.Equal(Color.Empty, shade("3"));
            Assert.Equal(Color.Gainsboro, shade("1"));
            Assert.Equal(Color.Gainsboro, shade("43"));
            // The style handler also writes 1 into the kiosk's empty cell of column 43 in the data
            // table.
            Assert.Equal(1, rows.Rows[kiosk]["43"]);
            control.FindForm().Dispose();
        }

        [Fact]
        public void PersonalSheetMergesTheRowsOfOneM1Only()
        {
            var control = Open();
            var view = (BandedGridView)Tab(control, "M2 Персонал").GetGrid(0).GridControl.DefaultView;
            // Two rows of the same M1 in column М1: the handler sets Merge but leaves Handled
            // false.
            var same = new CellMergeEventArgs(0, 1, view.Columns["М1"], "Григорьев М.1", "Григорьев М.1");
            Call(control, "PersonalPage_CellMerge", view, same);
            Assert.True(same.Merge);
            Assert.False(same.Handled);
            // In column Процент, even equal values are not merged: the handler sets Merge to false
            // and marks the event handled.
            var next = new CellMergeEventArgs(2, 3, view.Columns["Процент"], 111.11, 111.11);
            Call(control, "PersonalPage_CellMerge", view, next);
            Assert.False(next.Merge);
            Assert.True(next.Handled);
            control.FindForm().Dispose();
        }

        [Fact]
        public void EditedPlanIsSavedToTheDatabase()
        {
            var control = Open();
            var view = Tab(control, "M2 План").GetGrid(0).DefaultView;
            // A freshly opened report has nothing to save; editing one plan cell makes it unsaved,
            // and a successful save clears that state.
            Assert.False(control.HasUnsavedData());
            view.SetRowCellValue(1, "PlanVisits", 6);
            Assert.True(control.HasUnsavedData());
            Assert.True(control.SaveUnsavedData());
            Assert.False(control.HasUnsavedData());
            Assert.Equal(6L, Convert.ToInt64(DataAccessLayer.ExecuteQuery("SELECT PlanVisits FROM EVDATRA_M2Plan WHERE Merch_id = 102 AND MonthID = 202403").Tables[0].Rows[0][0]));
            // Sets the row back to its seeded value, so later runs start from the same data.
            DataAccessLayer.ExecuteNonQuery("UPDATE EVDATRA_M2Plan SET PlanVisits = 2 WHERE Merch_id = 102 AND MonthID = 202403");
            control.FindForm().Dispose();
        }

        [Fact]
        public void SaveIsShownOnThePlanSheetWithItsSaveQueryAndHiddenOnTheAnalysis()
        {
            var control = Open();
            // btnSave is a private field of BaseReportUserControl; switching tabs updates its
            // visibility.
            var save = (DevExpress.XtraBars.BarItem)typeof(BaseReportUserControl).GetField("btnSave", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            control.TabControl.SelectedTabPage = Tab(control, "M2 План");
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Always, save.Visibility);
            control.TabControl.SelectedTabPage = Tab(control, "M1 Анализ");
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Never, save.Visibility);
            control.FindForm().Dispose();
        }

        [Fact]
        public void SheetIsExportedToEachTypeAndAllSheetsArePrintedInOnePreview()
        {
            var control = Open();
            var page = Tab(control, "M1 Анализ");
            MethodInfo export = typeof(BaseReportUserControl).GetMethod("ExportPage", BindingFlags.NonPublic | BindingFlags.Instance);
            // Every export type must produce a non-empty file; the type name is the failure
            // message.
            foreach (var type in new[] { ExportToType.Xls, ExportToType.Xlsx, ExportToType.Pdf, ExportToType.Rtf, ExportToType.Html, ExportToType.Mht, ExportToType.Txt, ExportToType.Csv, ExportToType.Bmp })
            {
                string file = Path.GetTempFileName();
                // ExportPage is private and takes the page, the export type and the target path.
                export.Invoke(control, new object[] { page, type, file });
                Assert.True(new FileInfo(file).Length > 0, type.ToString());
                File.Delete(file);
            }

            var printAll = (DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnPrintAll", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control);
            string text = null;
            // The handler is registered before the click, because the preview is shown during
            // PerformClick; it reads the preview's single TextBox and closes it. If no preview
            // appears, text stays null and the checks below fail.
            Forms.WhenShown<PrintPreviewForm>(preview =>
            {
                text = preview.Controls.OfType<TextBox>().Single().Text;
                preview.Close();
            });
            printAll.PerformClick();
            // The printed text holds content from more than one sheet, here a route total and an
            // outlet name.
            Assert.Contains("Итого по маршруту Маршрут Подольск", text);
            Assert.Contains("Гастроном №3", text);
            control.FindForm().Dispose();
        }

        [Fact]
        public void SettingsRejectADiaryStartAfterTheReportDate()
        {
            using (var form = new SettingsForm(2801))
            {
                form.dateReport.DateTime = Day;
                form.dateFrom.DateTime = new DateTime(2024, 3, 1);
                // A diary start on or before the report date gives no error.
                Assert.Null(form.SettingsError());
                form.dateFrom.DateTime = Day.AddDays(1);
                // One day after the report date returns Resources.Error_Date.
                Assert.Equal(Resources.Error_Date, form.SettingsError());
            }
        }
    }
}
