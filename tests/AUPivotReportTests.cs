/*
 * Opens the AU pivot report through its UI class as the host does, answering the modal campaign
 * dialog with a handler registered before ShowUI. The tests then read the pivot as printed rows,
 * export it to an xls file that NPOI reads back, and check that a layout saved on close is applied
 * on the next open. The extern alias keeps this module's types apart from the same names in the
 * AverageSKU module.
 */
extern alias AUPivotReport;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AUPivotReport::CyvaLia;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraPrinting;
using Xunit;

namespace Tests
{
    /// <summary>AU pivot report module (part 008) against the database stand-in.</summary>
    [Collection("Database")]
    public class AUPivotReportTests
    {
        /// <summary>Runs the action on the campaign dialog once ShowDialog has shown it.</summary>
        private static void WhenDialogShown(Action<InputReportDataForm> action)
        {
            // The handler is registered before ShowUI because ShowDialog blocks until the dialog
            // closes.
            Forms.WhenShown(action);
        }

        /// <summary>Opens the module as the host does and chooses the campaign in its dialog.</summary>
        private static AllerelUI Open(string actionName)
        {
            // Picks the campaign by its exact text and clicks the accept button, as a user would.
            WhenDialogShown(form =>
            {
                form.ActionList.SelectedIndex = form.ActionList.FindStringExact(actionName);
                ((IButtonControl)form.AcceptButton).PerformClick();
            });
            var ui = new AllerelUI();
            // 0 means the dialog was accepted; the cancel test gets 1.
            Assert.Equal(0, ui.ShowUI(102, "AU pivot report"));
            return ui;
        }

        [Fact]
        public void ChosenCampaignGivesItsPivot()
        {
            AllerelUI ui = Open("Летний бар 2019");
            // The caption joins the name given to ShowUI and the chosen campaign.
            Assert.Equal("AU pivot report Летний бар 2019", ui.ReportCaption);

            // Rows as printed: the first holds the column headers, the last the grand totals.
            var rows = ((IPrintable)((AllerelUIControl)ui.ReportControl).Pivot).GetPrintRows().ToList();
            Assert.Equal(new[] { "M4", "M3", "Пиво светлое 0,5 | План", "Пиво светлое 0,5 | Факт", "Пиво темное 0,5 | План", "Пиво темное 0,5 | Факт", "Grand Total | План", "Grand Total | Факт" }, rows[0]);
            // The grand totals add up the products: plan 400 + 150 = 550, fact 389 + 143 = 532;
            // the empty cell sits under the second row header.
            Assert.Equal(new[] { "Grand Total", "", "400", "389", "150", "143", "550", "532" }, rows.Last());
        }

        [Fact]
        public void ToolbarExportWritesThePivotUnderTheReportsExcelName()
        {
            var control = (AllerelUIControl)Open("Летний бар 2019").ReportControl;
            // The tab text plus .xls must equal the export file name constant.
            Assert.Equal(ALLERELConst.frptexlReport, control.TabControl.SelectedTabPage.Text + ".xls");
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Always, control.btnExportTo.Visibility);
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xls");
            // ExportPage is not public, so it is reached by reflection on the base control class.
            typeof(Ixvonex.Reports.BaseReportControl.BaseReportUserControl).GetMethod("ExportPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { control.TabControl.SelectedTabPage, Ixvonex.Reports.BaseReportControl.ExportToType.Xls, file });
            using (var stream = File.OpenRead(file))
            {
                var sheet = new NPOI.HSSF.UserModel.HSSFWorkbook(stream).GetSheetAt(0);
                // The last sheet row is the grand total row, with the same cells as the printed
                // pivot.
                Assert.Equal("Grand Total||400|389|150|143|550|532", string.Join("|", sheet.GetRow(sheet.LastRowNum).Cells.Select(c => c.ToString())));
            }
            // Deleted only after the stream is closed, since Windows does not remove a file that
            // is still open.
            File.Delete(file);
        }

        [Fact]
        public void DialogRefusesNoCampaignAndCancelOpensNothing()
        {
            string refusal = null;
            WhenDialogShown(form =>
            {
                // AcceptAction with no campaign chosen returns the refusal text.
                refusal = form.AcceptAction();
                ((IButtonControl)form.CancelButton).PerformClick();
            });
            var ui = new AllerelUI();
            // Cancel makes ShowUI return 1 and leaves ReportControl null.
            Assert.Equal(1, ui.ShowUI(102, "AU pivot report"));
            Assert.Equal(ALLERELConst.msgErrorActionIsNull, refusal);
            Assert.Null(ui.ReportControl);
        }

        [Fact]
        public void LayoutSavedOnCloseIsReadBackOnTheNextOpen()
        {
            // The layout file's path; the finally block deletes it so other tests open with no
            // saved layout.
            string file = ALLERELConst.root + ALLERELConst.frptoptReport;
            try
            {
                AllerelUI first = Open("Новогодняя акция 2019");
                ((AllerelUIControl)first.ReportControl).Pivot.Fields["SKU"].Area = PivotArea.FilterArea;
                first.CloseUI();
                Assert.True(File.Exists(file));

                AllerelUI second = Open("Летний бар 2019");
                // The second open is for another campaign, yet the field stays in the filter area,
                // so the stored layout is not tied to a campaign.
                Assert.Equal(PivotArea.FilterArea, Pivot(second).Fields["SKU"].Area);
                // With SKU in the filter area, only the grand total columns remain: plan 550, fact
                // 532.
                Assert.Equal(new[] { "Grand Total", "", "550", "532" }, ((IPrintable)Pivot(second)).GetPrintRows().Last());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void UnknownCampaignCannotMakeAReport()
        {
            Open("Летний бар 2019");
            // ReportOptions.ActionId is static; the earlier Open fills the other options, and only
            // the campaign id is changed.
            ReportOptions.ActionId = 99;
            // The failure comes from the constructor itself, as a plain Exception.
            var error = Assert.Throws<Exception>(() => new AllerelUIControl());
            Assert.StartsWith(ALLERELConst.msgErrorCreateReport, error.Message);
        }

        private static PivotGridControl Pivot(AllerelUI ui)
        {
            return ((AllerelUIControl)ui.ReportControl).Pivot;
        }
    }
}
