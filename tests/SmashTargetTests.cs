/*
 * Drives the SmashTarget report module through its settings form, UI entry point, report control
 * and Excel export. The extern alias keeps this assembly's types apart from same-named ones
 * elsewhere. WhenShown polls the open forms with a WinForms timer, so a callback can fill in and
 * submit modal forms while ShowUI waits. Find reads controls by name, and Leaves flattens the
 * region-over-M3 tree. Report builds a control directly for tests that skip the settings dialog.
 */
extern alias SmashTarget;
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using SmashTarget::SyraRix.Reports.SmashTargetReport;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>
    /// SmashTargetReport module (part 036) against the database stand-in.
    /// </summary>
    [Collection("Database")]
    public class SmashTargetTests
    {
        private static T Find<T>(Form form, string name) where T : Control
        {
            // Looks only at the form's top-level controls; a nested control gives null, and a
            // wrong type throws InvalidCastException.
            return (T)form.Controls[name];
        }

        /// <summary>Runs the action on each new form that shows while ShowDialog runs, until it returns true.</summary>
        private static void WhenShown(Func<Form, bool> action)
        {
            // A WinForms timer ticks on the UI thread every 100 ms, so it keeps firing while a
            // modal dialog pumps messages.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The snapshot lets the action close forms while the loop runs. Every visible form
                // is offered on each tick, even ones already handled, so callbacks keep their own
                // state.
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible).ToList())
                {
                    if (action(form))
                    {
                        // Polling stops at the first true; an action that never returns true
                        // leaves the timer running.
                        timer.Stop();
                        timer.Dispose();
                        return;
                    }
                }
            };
            timer.Start();
        }

        private static TreeListNode[] Leaves(TreeList tree)
        {
            // Takes only the children of the roots (the M3s under each region); deeper nodes are
            // ignored.
            return tree.Nodes.Cast<TreeListNode>().SelectMany(n => n.Nodes.Cast<TreeListNode>()).ToArray();
        }

        [Fact]
        public void SettingsListThePeriodsAndTheRegionsOverTheirM3sWithTheEditableOnesTicked()
        {
            using (var form = new SettingsForm())
            {
                var from = Find<LookUpEdit>(form, "lookUpEditPeriodFrom");
                // Six periods are listed and the From editor starts at value 6.
                Assert.Equal(6, from.Items.Count);
                Assert.Equal(6, from.EditValue);
                var tree = Find<TreeList>(form, "treeList");
                Assert.Equal(3, tree.Nodes.Count);
                var leaves = Leaves(tree);
                // Convert.ToInt32 accepts whatever numeric type the DATA_ID column holds.
                Assert.Equal(new[] { 101, 102, 201 }, leaves.Select(n => Convert.ToInt32(n["DATA_ID"])).OrderBy(i => i));
                // The locked M3 (201) stays unticked, and so does its region.
                Assert.Equal(new[] { 101, 102 }, leaves.Where(n => n.Checked).Select(n => Convert.ToInt32(n["DATA_ID"])).OrderBy(i => i));
                Assert.False(leaves.Single(n => Convert.ToInt32(n["DATA_ID"]) == 201).ParentNode.Checked);
                Assert.True(Find<SimpleButton>(form, "btnYes").Enabled);
            }
        }

        [Fact]
        public void ReportShowsTheStaffUnderTheChosenM3sForTheChosenPeriods()
        {
            WhenShown(form =>
            {
                // Returning false for other forms keeps the timer waiting for the settings form.
                if (!(form is SettingsForm)) return false;
                Find<LookUpEdit>(form, "lookUpEditPeriodFrom").EditValue = 1;
                Find<LookUpEdit>(form, "lookUpEditPeriodTo").EditValue = 2;
                Find<SimpleButton>(form, "btnYes").PerformClick();
                return true;
            });
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(136, "SMASH"));

            DataTable report = ((SmashReportControl)ui.ReportControl).Report;
            // The staff pivot's period columns follow the three row fields in calendar order.
            var staff = (DataGridView)((SmashReportControl)ui.ReportControl).Pivots[2].Controls[0];
            // Skip(3) passes the three row-field columns; the periods follow, then the grand
            // total.
            Assert.Equal(new[] { "2024-01", "2024-02", "Grand Total" }, staff.Columns.Cast<DataGridViewColumn>().Skip(3).Select(c => c.HeaderText));
            Assert.Equal(new[] { "Кузнецов К.К. (M3 Off trade)", "Сидоров С.С. (M3 On trade)" }, report.Rows.Cast<DataRow>().Select(r => (string)r["M3"]).Distinct().OrderBy(m => m));
            // Orlova, Volkov and their two M1s under M3 101, Zaitseva and her M1 under 102: six people in each of two months.
            Assert.Equal(12, report.Rows.Count);
            foreach (DataRow row in report.Rows)
                Assert.Equal(Math.Round(100.0 * (double)(decimal)row["Fact"] / (double)(decimal)row["Target"], 1), (double)row["Execution"]);
        }

        private static SmashReportControl Report()
        {
            // Arguments as they stand: 1, 1 and M3 ids 101 and 102.
            return new SmashReportControl(1, 1, new[] { 101, 102 });
        }

        [Fact]
        public void ReportIsFourTabsOfPivotsOverTheNamedFields()
        {
            SmashReportControl control = Report();

            // Each pivot's parent is its tab, and the captions must appear in this order.
            Assert.Equal(new[] { "Выполнение целей", "ЗП", "Персонал", "Диапазоны" }, control.Pivots.Select(p => p.Parent.Text));
            var salary = control.Pivots[1];
            Assert.Equal(new[] { "Регион", "M3", "ФИО" }, salary.Fields.Where(f => f.Area == PivotArea.RowArea).Select(f => f.Caption));
            Assert.Equal("Фактическая ЗП", salary.Fields["FactZP"].Caption);
            // Six people in January; each salary is the level's maximum times the execution, capped at 120%.
            Assert.Equal(6, control.Report.Rows.Count);
            foreach (DataRow row in control.Report.Rows)
                Assert.Equal(Math.Round((decimal)row["MaxZP"] * Math.Min((decimal)row["Fact"] / (decimal)row["Target"], 1.2m)), (decimal)row["FactZP"]);
            var ranges = control.Pivots[3];
            // Single fails if the ranges pivot has more than one row field.
            Assert.Equal("SalaryAchivementPercentRange", ranges.Fields.Single(f => f.Area == PivotArea.RowArea).FieldName);
        }

        [Fact]
        public void ChosenLayoutPutsItsFieldsInTheRows()
        {
            SmashReportControl control = Report();

            ((ComboBoxEdit)control.Controls.Find("layout", true)[0]).SelectedIndex = 1;

            // After layout 1 is chosen, the rows become M3, M2, M1 and Region moves to the filter
            // area.
            Assert.Equal(new[] { "M3", "M2", "M1" }, control.Pivots[0].Fields.Where(f => f.Area == PivotArea.RowArea).Select(f => f.FieldName));
            Assert.Equal(PivotArea.FilterArea, control.Pivots[0].Fields["Region"].Area);
        }

        [Fact]
        public void ExportWritesTheFourPivotsToTheFile()
        {
            SmashReportControl control = Report();
            // A Guid in the name keeps runs from clashing over the same file.
            string path = Path.Combine(Path.GetTempPath(), "smash-" + Guid.NewGuid() + ".xlsx");
            try
            {
                control.Export(path);
                using (var file = File.OpenRead(path))
                {
                    var sheet = new XSSFWorkbook(file).GetSheetAt(0);
                    // LastRowNum is zero-based, hence the +1, and GetRow gives null for empty
                    // rows, which are dropped.
                    var cells = Enumerable.Range(0, sheet.LastRowNum + 1).Select(i => sheet.GetRow(i)).Where(r => r != null).SelectMany(r => r.Cells).Select(c => c.ToString()).ToList();
                    // EndsWith allows leading text in the same cell as the caption.
                    Assert.Contains(cells, c => c.EndsWith("Фактическая ЗП"));
                    Assert.Contains("Диапазон % достижения ЗП", cells);
                    Assert.Contains("Орлова О.О. (M2)", cells);
                }
            }
            finally { File.Delete(path); }
        }

        [Fact]
        public void PeriodEndingBeforeItStartsIsRefusedAndClosingTheFormShowsNoReport()
        {
            // The callback captures refused and step; step orders the three dialogs: settings,
            // error box, then settings again.
            bool refused = false;
            int step = 0;
            WhenShown(form =>
            {
                if (step == 0 && form is SettingsForm)
                {
                    Find<LookUpEdit>(form, "lookUpEditPeriodFrom").EditValue = 3;
                    Find<LookUpEdit>(form, "lookUpEditPeriodTo").EditValue = 2;
                    // BeginInvoke posts the click to run after this tick returns, so the error box
                    // it opens is met by a later tick.
                    form.BeginInvoke(new Action(() => Find<SimpleButton>(form, "btnYes").PerformClick()));
                    step = 1;
                }
                else if (step == 1 && form.GetType().Name.Contains("MessageBox"))
                {
                    // The error box: the settings form stays open behind it.
                    refused = Application.OpenForms.OfType<SettingsForm>().Any(f => f.Visible);
                    // Closing the error box leaves the settings form open, which step 2 then
                    // cancels.
                    form.Close();
                    step = 2;
                }
                else if (step == 2 && form is SettingsForm)
                {
                    // Cancelling makes ShowUI return 1 with no report control.
                    Find<SimpleButton>(form, "btnCancel").PerformClick();
                    return true;
                }
                return false;
            });
            var ui = new AllerelUI();
            Assert.Equal(1, ui.ShowUI(136, "SMASH"));
            Assert.True(refused);
            Assert.Null(ui.ReportControl);
        }
    }
}
