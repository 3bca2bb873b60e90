/*
 * Drives the M3 off-trade report from its settings dialog through the report host. It checks the
 * ratings page, the export of that page, the printing of the configured tab, removing the ratings
 * page through settings, and the dialog's own checks. Each test opens the report through Open,
 * which registers the dialog handler before ShowUI runs, because ShowUI shows the dialog modally.
 * A fixed Today keeps working-day counts and the data date independent of the clock. Non-public
 * members of the base control are reached by reflection.
 */
extern alias M3FSMReport;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.PrintPreview;
using M3FSMReport::CyvaLia;
using M3FSMReport::Ixvonex.Reports.M3FSMReport;
using M3FSMReport::Ixvonex.Reports.M3FSMReport.UserControls;
using Xunit;
using Resource = M3FSMReport::Ixvonex.Reports.Resource;

namespace Tests
{
    /// <summary>M3 off-trade report (part 022) against the database stand-in: report 1221, M3 Кузнецов К.К. (102), data up to 14 March 2024.</summary>
    [Collection("Database")]
    public class M3FSMReportTests
    {
        /// <summary>
        /// All date inputs come from this fixed day, and the data date is set one day earlier.
        /// Results therefore stay the same whatever the machine clock says.
        /// </summary>
        private static readonly DateTime Today = new DateTime(2024, 3, 15);

        /// <summary>Runs fill on the settings dialog once ShowDialog has shown it, then presses OK.</summary>
        private static void WhenSettingsShown(Action<M3FSMSettingsForm> fill)
        {
            // The handler is registered before the dialog opens. It fills the fields and clicks
            // OK, so the modal dialog closes without user input and the caller's ShowUI or button
            // click can continue.
            Forms.WhenShown<M3FSMSettingsForm>(form =>
            {
                fill(form);
                form.btnOk.PerformClick();
            });
        }

        private static void Fill(M3FSMSettingsForm form)
        {
            // Picks the first entry in the M3 combo. The data date is the day before the current
            // date, which passes the rule that the data date may not be after the current date.
            form.cmbDsm.SelectedIndex = 0;
            form.dateCurrent.DateTime = Today;
            form.dateReport.DateTime = Today.AddDays(-1);
        }

        private static AllerelUIControl Open()
        {
            WhenSettingsShown(Fill);
            var ui = new AllerelUI();
            // A return of 0 is treated as a successful open. The report id and caption choose
            // which report the host loads.
            Assert.Equal(0, ui.ShowUI(1221, "M3 off trade"));
            return (AllerelUIControl)ui.ReportControl;
        }

        private static XtraTabPage Page(AllerelUIControl control, string text)
        {
            // Single throws when no page or more than one page has this caption, so the lookup
            // also proves the caption is unique.
            return control.TabControl.TabPages.Cast<XtraTabPage>().Single(p => p.Text == text);
        }

        private static string[] Column(GridControl grid, string name)
        {
            // Reads the grid's bound DataTable and turns every cell of one column into a string,
            // in row order. Numbers come out in the current culture's format, which is why callers
            // normalise the decimal separator.
            return ((DataTable)grid.DataSource).Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
        }

        [Fact]
        public void RatingsRankTheM3sRepsAndProductsByPlanExecutionBesideTheConfiguredTab()
        {
            var control = Open();
            Assert.Equal(new[] { "6.1 Продажи по дням", "Рейтинги" }, control.TabControl.TabPages.Cast<XtraTabPage>().Select(p => p.Text));
            var ratings = (RatingsReport)Page(control, "Рейтинги").Tag;
            // Sales of March up to the 14th against the March plans; Морозов М.М. is another M3's rep.
            Assert.Equal(new[] { "Федорова Ф.Ф.", "Алексеева А.А.", "Никитин Н.Н.", "Григорьев Г.Г." }, Column(ratings.gridByM1, "M1"));
            // Replacing '.' with ',' makes the expected strings match under either decimal
            // separator.
            Assert.Equal(new[] { "70,3", "50,0", "42,2", "35,7" }, Column(ratings.gridByM1, "Выполнение, %").Select(v => v.Replace('.', ',')));
            Assert.Equal(new[] { "Пиво светлое 0,5", "Пиво темное 0,5", "Квас 1,5" }, Column(ratings.gridByProduct, "Продукция"));
            Assert.Equal(new[] { "390,00", "145,00", "60,00" }, Column(ratings.gridByProduct, "Факт, дал").Select(v => v.Replace('.', ',')));
        }

        [Fact]
        public void RatingsPageExportsTheSettingsHeaderThenBothRatingsAndTheConfiguredTabPrints()
        {
            var control = Open();
            string file = Path.GetTempFileName();
            // ExportPage is non-public on the base control, so it is invoked by reflection with
            // the page, the export format and the target path.
            typeof(BaseReportUserControl).GetMethod("ExportPage", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { Page(control, "Рейтинги"), ExportToType.Txt, file });
            string text = File.ReadAllText(file);
            File.Delete(file);
            // The three positions prove the order of the text: the header comes first, then the
            // first M1 rating row, then the product rating. Any missing string gives -1 and fails
            // the check.
            int header = text.IndexOf("Кузнецов К.К. (M3 Off trade)"), byM1 = text.IndexOf("Федорова Ф.Ф."), byProduct = text.IndexOf("Квас 1,5");
            Assert.True(header >= 0 && header < byM1 && byM1 < byProduct, text);
            Assert.Contains("03 2024", text);

            control.TabControl.SelectedTabPage = Page(control, "6.1 Продажи по дням");
            string printed = null;
            // The preview's handler copies its single text box and closes the form, so the modal
            // preview returns control to PrintSelected.
            Forms.WhenShown<PrintPreviewForm>(preview =>
            {
                printed = preview.Controls.OfType<TextBox>().Single().Text;
                preview.Close();
            });
            // PrintSelected prints whatever tab is selected, which the line above set to the
            // configured tab.
            typeof(BaseReportUserControl).GetMethod("PrintSelected", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, null);
            // The running total of the M3's reps up to the 14th.
            Assert.Contains("595", printed);
        }

        [Fact]
        public void TurningRatingsOffInTheSettingsRemovesTheRatingsPage()
        {
            var control = Open();
            // This handler is consumed when the settings button reopens the dialog. Only the
            // ratings box is changed, and the other fields keep the values already chosen.
            WhenSettingsShown(form => form.chkRatings.Checked = false);
            ((DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnSettings", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(control)).PerformClick();
            Assert.Equal(new[] { "6.1 Продажи по дням" }, control.TabControl.TabPages.Cast<XtraTabPage>().Select(p => p.Text));
        }

        [Fact]
        public void SettingsNeedAnM3AndADataDateNotAfterTheCurrentDateAndCountTheMonthsWorkingDays()
        {
            using (var form = new M3FSMSettingsForm())
            {
                // A new form with nothing chosen fails first on the M3 check. Fill then clears
                // every error.
                Assert.Equal(Resource.ErrorSelectM3, form.SettingsError());
                Fill(form);
                Assert.Null(form.SettingsError());
                // March 2024: 21 weekdays less the 8 March holiday; the 15th is the tenth working day.
                Assert.Equal(20, form.WorkDays);
                Assert.Equal(10, form.WorkDay);
                // A data date one day after the current date breaks the not-after rule, so the
                // report-date error comes back.
                form.dateReport.DateTime = Today.AddDays(1);
                Assert.Equal(Resource.ErrorReportDate, form.SettingsError());
            }
        }
    }
}
