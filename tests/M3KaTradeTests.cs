/*
 * Exercises the M3 KA trade report through its settings dialog and host: the day tabs, the plan
 * tabs, the parameter configuration tab, the PDF exporter, reloading after a settings change, and
 * the prompt to save on close. Open registers the dialog handler before ShowUI, sets the report
 * day and DSM, and then applies a per-test fill before OK. Plan and configuration edits are saved,
 * then reloaded through LoadData to prove they reached the database rather than only the in-memory
 * table. The tests share the database collection, and rows they save stay in place after each
 * test.
 */
extern alias M3KaTrade;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using M3KaTrade::CyvaLia;
using M3KaTrade::SyraRix.Reports.M3KaTrade;
using M3KaTrade::SyraRix.Reports.M3KaTrade.UserControls;
using Xunit;

namespace Tests
{
    /// <summary>M3 KA trade (part 006) against the database stand-in: report 165, DSM Гусев Д.С. (301), March 2024.</summary>
    [Collection("Database")]
    public class M3KaTradeTests
    {
        /// <summary>
        /// The fixed report day used for opening, reloading and exporting, so saved plans are read
        /// back for the same period.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 3, 5);

        private static AllerelUIControl Open(Action<M3KaTradeSettingsForm> fill)
        {
            // The date and DSM are set before fill runs, so a test's fill can override them. The
            // OK click then lets ShowUI go on.
            Forms.WhenShown<M3KaTradeSettingsForm>(form =>
            {
                form.ReportDate = Day;
                form.SetDsmId(301);
                fill(form);
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(165, "M3 KA trade"));
            return (AllerelUIControl)ui.ReportControl;
        }

        /// <summary>
        /// A tab's Tag holds its content control. The as cast yields null when the content is of
        /// another type, rather than throwing.
        /// </summary>
        private static T PlanTab<T>(AllerelUIControl control, string caption) where T : class
        {
            return control.TabControl.TabPages.Cast<XtraTabPage>().Single(p => p.Text == caption).Tag as T;
        }

        [Fact]
        public void DayReportShowsTheChosenSupervisorsAndTheirMerchandisers()
        {
            var control = Open(form => { form.SelectM2(201); form.SelectAllM1(); });
            // Casting every page to BaseTab throws if any page is of another type. With plan input
            // off, only the two day tabs are expected.
            var tabs = control.TabControl.TabPages.Cast<BaseTab>().ToList();
            Assert.Equal(new[] { "M1 за день", "M2 за день" }, tabs.Select(t => t.Text));
            // The grid's default view is bound to a DataView. Reading its Table gives all bound
            // rows, whatever the view's filter shows.
            DataTable merches = ((DataView)tabs[0].GetGrid(0).DefaultView.DataSource).Table;
            Assert.Equal(new[] { "Григорьев М.1", "Дмитриев М.1" }, merches.Rows.Cast<DataRow>().Select(r => (string)r["M1"]));
            DataTable supervisors = ((DataView)tabs[1].GetGrid(0).DefaultView.DataSource).Table;
            Assert.Equal("Алексеев С.В.", Assert.Single(supervisors.Rows.Cast<DataRow>())["M2"]);
        }

        [Theory]
        [InlineData("Продукция", "TargetSaleMonthly")]
        [InlineData("Сети", "TargetMixMonthly")]
        [InlineData("Персонал", "StrikeRate")]
        public void PlanIsLoadedForTheDsmsStaffEditedAndSaved(string caption, string column)
        {
            // Turning plan input on makes the plan tabs appear, one per caption in the theory
            // data.
            var control = Open(form => form.chkPlanInput.Checked = true);
            var plan = PlanTab<PlanTreeBase>(control, caption);
            // The row is found by its exact Staff_Name text, leading dashes included. First throws
            // if no row matches.
            DataRow row = plan.Plan.Rows.Cast<DataRow>().First(r => (string)r["Staff_Name"] == "— — Егорова М.1");
            // The first row of the plan belongs to the DSM chosen in Open.
            Assert.Equal("Гусев Д.С.", plan.Plan.Rows[0]["Staff_Name"]);
            // A freshly loaded plan reports no change. Editing a single cell is enough to set
            // IsChanged.
            Assert.False(plan.IsChanged);
            row[column] = 42m;
            Assert.True(plan.IsChanged);
            plan.SaveChanges();

            // Reloading for the same DSM and day rereads the stored plan, so the value must come
            // from the save and not from the edited table.
            plan.LoadData(301, Day);
            // Convert.ToDecimal compares by value whatever numeric type the column holds after the
            // reload.
            Assert.Equal(42m, Convert.ToDecimal(plan.Plan.Rows.Cast<DataRow>().First(r => (string)r["Staff_Name"] == "— — Егорова М.1")[column]));
        }

        [Fact]
        public void SkuGroupKpiSettingsAndFocusTextAreSaved()
        {
            var control = Open(form => form.chkPlanInput.Checked = true);
            var config = PlanTab<ParamConfiguration>(control, "Настройка Параметров");
            Assert.Equal("Выкладка тёмного пива во всех сетях", config.txtFocus.Text);
            // AddGroup returns the new group object. Its Id is only checked after SaveChanges,
            // where it must have become positive.
            var group = config.AddGroup();
            config.txtGroupName.Text = "Фокус месяца";
            // FindIndex gives the first SKU whose text starts with the prefix. If none matches it
            // returns -1 and the check call fails.
            config.lstSku.SetItemChecked(config.lstSku.Items.Cast<object>().ToList().FindIndex(i => i.ToString().StartsWith("Квас")), true);
            config.cmbKpi2.Text = "Квас";
            config.txtFocus.Text = "Квас в каждой сети";
            Assert.True(config.IsChanged);
            config.SaveChanges();
            Assert.True(group.Id > 0);

            // A reload resets IsChanged and brings back the saved KPI and focus text.
            config.LoadData(301, Day);
            Assert.False(config.IsChanged);
            Assert.Equal("Квас", config.cmbKpi2.Text);
            Assert.Equal("Квас в каждой сети", config.txtFocus.Text);
            // A new group is in force from the current month on.
            Assert.DoesNotContain(config.Groups, g => g.Name == "Фокус месяца");
            config.LoadData(301, DateTime.Today);
            // SelectedIdList holds the ids of the checked SKUs as text. Only one SKU was checked,
            // so one id comes back.
            Assert.Equal("1004", config.Groups.Single(g => g.Name == "Фокус месяца").SelectedIdList);
        }

        [Fact]
        public void SkuGroupWithPlansIsKeptUnlessDeletionIsForced()
        {
            var control = Open(form => form.chkPlanInput.Checked = true);
            var config = PlanTab<ParamConfiguration>(control, "Настройка Параметров");
            var planned = config.Groups.Single(g => g.Name == "Тёмное и сидр");
            // Without force, a group that has plans is kept and the call returns 1. With force it
            // returns 0 and the group is gone after a reload.
            Assert.Equal(1, config.DeleteGroup(planned, false));
            Assert.Contains(planned, config.Groups);
            Assert.Equal(0, config.DeleteGroup(planned, true));
            config.LoadData(301, Day);
            Assert.DoesNotContain(config.Groups, g => g.Name == "Тёмное и сидр");
        }

        [Fact]
        public void ExporterWritesOnePdfPerMerchandiserAndSupervisorUnderTheirNewIds()
        {
            // A unique folder name per run keeps runs apart. The cleanup at the end removes every
            // temp file and folder whose name starts with it.
            string path = Path.Combine(Path.GetTempPath(), "m3ka" + Guid.NewGuid().ToString("N"));
            var exporter = new ReportExporter();
            exporter.SetExportPath(path);
            exporter.SetReportDate(Day);
            exporter.SetDsmId(301);
            // ExportRun writes one PDF per person under the export path. Each file goes in a
            // folder whose name ends with the person's new id, then a year-month folder, then a
            // day folder, all taken from the report date.
            exporter.ExportRun();

            // Merchandiser 101 has new id 1101; supervisor 201 has 2201.
            string merchFile = path + "\\601101\\202403\\05\\M3 PriviNex.pdf";
            string supervisorFile = path + "\\502201\\202403\\05\\M3 PriviNex.pdf";
            Assert.True(File.Exists(merchFile), merchFile);
            Assert.True(File.Exists(supervisorFile), supervisorFile);
            string text = Pdf.Text(merchFile);
            Assert.Contains("Григорьев М.1", text);
            // A merchandiser's PDF holds only that merchandiser's rows, not those of other
            // merchandisers of the same DSM.
            Assert.DoesNotContain("Дмитриев М.1", text);
            foreach (string file in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(path) + "*")) File.Delete(file);
            foreach (string folder in Directory.GetDirectories(Path.GetTempPath(), Path.GetFileName(path) + "*")) Directory.Delete(folder, true);
        }

        [Fact]
        public void SettingsWithPlanInputReloadTheReportTabsForTheNewDate()
        {
            var control = Open(form => { form.SelectM2(201); form.SelectAllM1(); });
            // This second handler answers the dialog that the settings button reopens. It moves
            // the date one day forward and turns plan input on.
            Forms.WhenShown<M3KaTradeSettingsForm>(form =>
            {
                form.chkPlanInput.Checked = true;
                form.ReportDate = Day.AddDays(1);
                form.btnOk.PerformClick();
            });
            ((DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnSettings", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control)).PerformClick();
            var m1 = control.TabControl.TabPages.OfType<BaseTab>().Single(t => t.Text == "M1 за день");
            // The M1 tab's @Date SQL parameter carries the new date, which shows the report tabs
            // were rebuilt and not left as loaded.
            Assert.Equal(Day.AddDays(1), m1.SheetSettings.Single(p => p.SqlParamName == "@Date").Value);
            Assert.NotNull(PlanTab<PlanTreeBase>(control, "Продукция"));
        }

        [Fact]
        public void ClosingWithAnUnsavedPlanAsksAndSavesOnYes()
        {
            // This opens inline rather than through Open, because the test needs the AllerelUI
            // instance itself to call AllowClose.
            Forms.WhenShown<M3KaTradeSettingsForm>(form => { form.ReportDate = Day; form.SetDsmId(301); form.chkPlanInput.Checked = true; form.btnOk.PerformClick(); });
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(165, "M3 KA trade"));
            var plan = PlanTab<PlanTreeBase>((AllerelUIControl)ui.ReportControl, "Сети");
            // Editing one cell leaves the plan unsaved, which makes closing ask first.
            plan.Plan.Rows[1]["TargetMixMonthly"] = 77m;
            // Answers are consumed in order: Cancel, then Yes, then OK. Every 100 ms the timer
            // looks for a visible message box and sets its DialogResult, which closes it. Dequeue
            // throws if more boxes appear than there are answers.
            var answers = new Queue<DialogResult>(new[] { DialogResult.Cancel, DialogResult.Yes, DialogResult.OK });
            var timer = new Timer { Interval = 100, Enabled = true };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box != null) box.DialogResult = answers.Dequeue();
            };
            // The first close is refused because the prompt got Cancel. The second is allowed
            // after Yes, and an empty queue proves exactly three boxes were shown.
            Assert.False(ui.AllowClose());
            Assert.True(ui.AllowClose());
            timer.Dispose();
            Assert.Empty(answers);
            // Reloading shows the edited value, so answering Yes saved the plan before closing.
            plan.LoadData(301, Day);
            Assert.Equal(77m, Convert.ToDecimal(plan.Plan.Rows[1]["TargetMixMonthly"]));
        }

        [Fact]
        public void SettingsNeedADsmAndNoFutureDate()
        {
            using (var form = new M3KaTradeSettingsForm())
            {
                // This uses the real clock, unlike the tests that open the report. With no DSM
                // chosen the M3 error comes first, and a date after today gives the date error.
                Assert.Equal(M3KaTrade::SyraRix.Reports.M3KaTrade.Resource.M3_error, form.SettingsError());
                form.SetDsmId(301);
                Assert.Null(form.SettingsError());
                form.ReportDate = DateTime.Today.AddDays(1);
                Assert.Equal(M3KaTrade::SyraRix.Reports.M3KaTrade.Resource.Incorrect_Date, form.SettingsError());
            }
        }
    }
}
