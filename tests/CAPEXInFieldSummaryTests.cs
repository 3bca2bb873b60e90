/*
 * Drives the CAPEX in field summary report 1101 as its host would. ShowUI opens a modal settings
 * form, and WhenShown answers it from a timer by choosing the region, POS groups and show-TS flag
 * and pressing OK. Rows flattens the first tab's grid into pipe-joined text for the customer,
 * group, quantity, outlet and CAPEX columns, which the tests compare with the expected summaries.
 * Export and print are reached through non-public methods by reflection. The last test unchecks
 * every group and expects the dialog to stay open until it is cancelled.
 */
extern alias CAPEXInFieldSummary;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CAPEXInFieldSummary::CyvaLia;
using CAPEXInFieldSummary::SyraRix.Reports.CAPEXInFieldSummary;
using Ixvonex.Reports.BaseReportControl;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>CAPEXInFieldSummary module (part 011), report 1101, against the database stand-in as login tester (regions 11, 12).</summary>
    [Collection("Database")]
    public class CAPEXInFieldSummaryTests
    {
        /// <summary>Runs the action on the first modal form once it is shown.</summary>
        private static void WhenShown(Action<Form> action)
        {
            // The WinForms timer ticks on the UI thread even while a modal dialog pumps messages,
            // so it must be started before the call that shows the dialog. It polls every 100 ms
            // for the most recently opened visible modal form, then stops, disposes itself and
            // runs the action once; if no modal form appears it keeps polling.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Opens the report as the host does, choosing the region and POS groups in its settings form.</summary>
        private static AllerelUIControl Open(string region, string[] uncheckedGroups, bool showTS)
        {
            // The region is picked by its exact display text. Each POS group is checked unless its
            // name is in uncheckedGroups, so an empty array checks them all.
            WhenShown(f =>
            {
                var form = (SettingsForm)f;
                form.cbRegion.SelectedIndex = form.cbRegion.FindStringExact(region);
                for (int i = 0; i < form.clbPosGroups.Items.Count; i++)
                    form.clbPosGroups.SetItemChecked(i, !uncheckedGroups.Contains(form.clbPosGroups.Items[i].ToString()));
                form.chkShowTS.Checked = showTS;
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            // ShowUI returns 0 once the settings are accepted; the caller receives the built
            // report control and disposes it.
            Assert.Equal(0, ui.ShowUI(1101, "CAPEX in field summary"));
            return (AllerelUIControl)ui.ReportControl;
        }

        private static string[] Rows(AllerelUIControl control)
        {
            var view = ((BaseTab)control.TabControl.TabPages[0]).GetGrid(0).DefaultView;
            // Convert.ToString turns null and DBNull into an empty string, so a missing customer
            // shows up as a leading pipe.
            return Enumerable.Range(0, view.RowCount).Select(r => string.Join("|", new[] { "CUST_NAME", "POSGroup_Name", "QTY", "OUTLETS", "CAPEX" }
                .Select(c => Convert.ToString(view.GetRowCellValue(r, c))))).ToArray();
        }

        [Fact]
        public void SummaryOfRegionAndPosGroupsPerCustomerIsLoadedIntoItsTab()
        {
            // Shelves are left unchecked, so only two customer rows remain for the Moscow region.
            using (var control = Open("Московская обл.", new[] { "Стеллажи" }, true))
            {
                // Returned equipment (POS 6) and the unchosen shelves (POS 5) are left out.
                Assert.Equal(new[] { "ООО Альфа Ритейл|Холодильники|3|2|123000.00", "ООО Бета Маркет|Разливное оборудование|1|1|78000.00" }, Rows(control));
                var view = ((BaseTab)control.TabControl.TabPages[0]).GetGrid(0).DefaultView;
                Assert.True(view.Columns["CUST_NAME"].Visible);
                // The footer sum is 123000 + 78000 = 201000. Non-breaking and ordinary spaces are
                // turned into commas so the check holds for either group separator.
                Assert.Equal("201,000.00", view.Columns["CAPEX"].SummaryText.Replace('\u00a0', ',').Replace(' ', ','));
                Assert.True(((DevExpress.XtraGrid.Views.Grid.GridView)view).OptionsView.ShowFooter);
            }
        }

        [Fact]
        public void WithoutCustomersTheirColumnIsHiddenAndGroupsAreSummedOverThem()
        {
            using (var control = Open("Тульская обл.", new string[0], false))
            {
                // With showTS false the customer cell is empty and each group becomes one row
                // summed over all customers.
                Assert.Equal(new[] { "|Холодильники|1|1|34000.00", "|Разливное оборудование|1|1|80000.00", "|Стеллажи|1|1|11500.00" }, Rows(control));
                Assert.False(((BaseTab)control.TabControl.TabPages[0]).GetGrid(0).DefaultView.Columns["CUST_NAME"].Visible);
            }
        }

        [Fact]
        public void ExportWritesTheRegionHeadingAndTheSummaryRows()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xlsx");
            using (var control = Open("Московская обл.", new string[0], true))
            {
                // The non-public ExportToXls is invoked with the target path and the Xlsx type;
                // the control is disposed before the file is opened.
                typeof(AllerelUIControl).GetMethod("ExportToXls", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { file, ExportToType.Xlsx });
            }
            using (var stream = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(stream).GetSheet("Summary");
                // GetRow returns null for absent rows, which are skipped. Each row's cells are
                // joined with pipes, so row 0 reads as the region label and its name.
                var texts = Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i)).Where(r => r != null)
                    .Select(r => string.Join("|", r.Cells.Select(c => c.ToString()))).ToList();
                Assert.Equal("Регион:|Московская обл.", texts[0]);
                Assert.Contains(texts, t => t.StartsWith("ООО Альфа Ритейл|Стеллажи|1|1|12000"));
                // The configured Sum totals close the rows: 5 units at 4 outlets.
                Assert.StartsWith("||5|4|", texts.Last());
            }
            File.Delete(file);
        }

        [Fact]
        public void PrintShowsThePreviewOfTheSummary()
        {
            using (var control = Open("Тульская обл.", new string[0], false))
            {
                Form preview = null;
                // WhenShown is armed before printing so the preview form is captured and closed at
                // once, letting PrintSelected return; the form's type is then checked.
                WhenShown(f => { preview = f; f.Close(); });
                control.TabControl.SelectedTabPageIndex = 0;
                typeof(BaseReportUserControl).GetMethod("PrintSelected", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, null);
                Assert.IsType<Ixvonex.Reports.BaseReportControl.PrintPreview.PrintPreviewForm>(preview);
            }
        }

        [Fact]
        public void SettingsWithoutPosGroupsAreRejectedAndTheDialogStaysOpen()
        {
            string message = null;
            // message, kept and result start at values the assertions reject, so the test fails if
            // the timer action never ran.
            object kept = "";
            DialogResult result = DialogResult.OK;
            WhenShown(f =>
            {
                var form = (SettingsForm)f;
                for (int i = 0; i < form.clbPosGroups.Items.Count; i++) form.clbPosGroups.SetItemChecked(i, false);
                Forms.WhenMessageShown(m => message = m);
                form.btnOk.PerformClick();
                // After the refused OK, ListSheetParams stays null and DialogResult is None, which
                // keeps the modal form open.
                kept = form.ListSheetParams;
                result = form.DialogResult;
                // Setting Cancel closes the dialog that the refused OK left open, so ShowUI
                // returns 1 instead of 0.
                form.DialogResult = DialogResult.Cancel;
            });
            var ui = new AllerelUI();
            Assert.Equal(1, ui.ShowUI(1101, "CAPEX in field summary"));
            Assert.Contains("Не выбрано ни одной группы оборудования", message);
            Assert.Null(kept);
            Assert.Equal(DialogResult.None, result);
        }
    }
}
