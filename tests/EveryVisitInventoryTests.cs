/*
 * Tests the every-visit inventory module in two ways: its ReportExporter run directly, and its tab
 * opened through the settings dialog. Export makes a fresh working directory and optionally copies
 * the template from the repository, which Root locates, beside the test binaries. It then switches
 * the current directory for the run and always restores it and removes the copied template. Read
 * returns each data row of the first sheet as cell texts. The tab tests check which staff the
 * dialog chooses, the export formats, where the dialog opens and its validation.
 */
extern alias EveryVisitInventory;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EveryVisitInventory::SyraRix.Reports.EveryVisitInventory;
using Ixvonex.Reports.BaseReportControl;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace Tests
{
    /// <summary>EveryVisitInventory module (part 018) against the database stand-in; its visits are dated this month.</summary>
    [Collection("Database")]
    public class EveryVisitInventoryTests
    {
        private static string Root()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // The search climbs from the binaries' folder; TrimEnd drops a trailing separator,
            // without which GetDirectoryName would return the same folder. If no folder up to the
            // root has the file, GetDirectoryName returns null and Path.Combine throws.
            while (!File.Exists(Path.Combine(root, "Reports.slnx")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            return root;
        }

        /// <summary>Runs the exporter from a fresh working directory (with the template beside the program when asked) into a folder, and returns that folder.</summary>
        private static string Export(bool withTemplate, ExportToType type, params int[] rmIds)
        {
            // Each run gets its own working directory, with the export folder inside it.
            string work = Path.Combine(Path.GetTempPath(), "evi_" + Guid.NewGuid().ToString("N")), dir = Path.Combine(work, "out");
            Directory.CreateDirectory(dir);
            string template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template_188.xlsx");
            if (withTemplate)
                File.Copy(Path.Combine(Root(), "018_SyraRixReportsEveryVisitInventor", "Template_188.xlsx"), template);
            string cwd = Directory.GetCurrentDirectory();
            // The current directory is process-wide, so it is restored in finally even when
            // ExportRun throws, as it does without the template.
            Directory.SetCurrentDirectory(work);
            try
            {
                var exporter = new ReportExporter();
                exporter.SetExportType(type);
                exporter.SetExportPath(dir);
                exporter.SetReportDate(DateTime.Today);
                exporter.SetRMsIds(new List<int>(rmIds));
                exporter.ExportRun();
            }
            finally
            {
                Directory.SetCurrentDirectory(cwd);
                File.Delete(template);
            }
            return dir;
        }

        private static List<string[]> Read(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                ISheet sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // The range starts at 1 to skip the header; with LastRowNum zero-based it covers
                // rows 1 to LastRowNum.
                return Enumerable.Range(1, sheet.LastRowNum).Select(i => sheet.GetRow(i).Cells.Select(c => c.ToString()).ToArray()).ToList();
            }
        }

        [Fact]
        public void ExportRun_WritesTheRMsVisitsIntoTheDatedWorkbook()
        {
            string dir = Export(true, ExportToType.Xlsx, 10);
            // Single requires exactly one workbook with the EveryVisitInventory_ prefix in the
            // folder.
            string file = Directory.GetFiles(dir, "EveryVisitInventory_*").Single();
            Assert.False(File.Exists(Path.Combine(dir, "Template_188.xlsx")));
            List<string[]> rows = Read(file);
            // The RM with id 10 has four visits; column 0 holds the staff label and column 7 the
            // inventory number, in the order written.
            Assert.Equal(4, rows.Count);
            Assert.All(rows, r => Assert.Equal("Иванов И.И. (M4 Центр)", r[0]));
            Assert.Equal(new[] { "INV-1004", "INV-1003", "INV-1001", "INV-1002" }, rows.Select(r => r[7]));
            Assert.Equal("Нет на месте", rows[1][10]);
        }

        [Fact]
        public void ExportRun_ForTwoRMs_InAnotherType()
        {
            // Read opens the file with XSSFWorkbook, so the test expects an OOXML workbook even
            // for the Xls type.
            string dir = Export(true, ExportToType.Xls, 10, 20);
            List<string[]> rows = Read(Directory.GetFiles(dir, "EveryVisitInventory_*").Single());
            Assert.Equal(new[] { "Иванов И.И. (M4 Центр)", "Петров П.П. (M4 Юг)" }, rows.Select(r => r[0]).Distinct());
            Assert.Equal("Смирнов А.А. (M3 On trade)", rows.Last()[3]);
        }

        [Fact]
        public void ExportRun_WithoutTemplate_HandsTheFolderToTheExportAndFails()
        {
            // ThrowsAny accepts any exception type the failed export raises.
            Assert.ThrowsAny<Exception>(() => Export(false, ExportToType.Xlsx, 10));
        }

        [Fact]
        public void Tab_ShowsTheVisitsOfTheStaffCheckedInTheDialog()
        {
            Forms.WhenShown<SettingsForm>(form =>
            {
                // UncheckAll clears the default choice so that only staff id 1011 is checked
                // before OK.
                form.UncheckAll();
                form.CheckSelectedIds(new List<int> { 1011 });
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(188, "Every visit inventory"));
            var data = (System.Data.DataTable)((AllerelUIControl)ui.ReportControl).Grid.DataSource;
            // Distinct keeps first-appearance order, so the two merchandisers must also come in
            // that order.
            Assert.Equal(new[] { "Лебедева Л.Л.", "Морозов М.М." }, data.Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Merchandiser"]).Distinct());
        }

        [Fact]
        public void TabExport_WritesTheGridRowsInEachChosenFormat_AndSaveIsNotOffered()
        {
            Forms.WhenShown<SettingsForm>(form =>
            {
                form.UncheckAll();
                form.CheckSelectedIds(new List<int> { 1011 });
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(188, "Every visit inventory"));
            var control = (AllerelUIControl)ui.ReportControl;
            string file = Path.Combine(Path.GetTempPath(), "evi_" + Guid.NewGuid().ToString("N") + ".csv");
            // ExportPage is private to the base control, so reflection calls it with the first
            // page, the format and the target file.
            typeof(BaseReportUserControl).GetMethod("ExportPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { control.TabControl.TabPages[0], ExportToType.Csv, file });
            string[] lines = File.ReadAllLines(file);
            File.Delete(file);
            // The header, then the grid's rows: those of the checked staff only.
            Assert.Equal(((System.Data.DataTable)control.Grid.DataSource).Rows.Count + 1, lines.Length);
            Assert.Contains(lines, l => l.Contains("Лебедева Л.Л."));
            // The PDF and MHT files take their extension from the enum names, Pdf and Mht, next to
            // the CSV file.
            foreach (var type in new[] { ExportToType.Pdf, ExportToType.Mht })
                typeof(BaseReportUserControl).GetMethod("ExportPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(control, new object[] { control.TabControl.TabPages[0], type, Path.ChangeExtension(file, type.ToString()) });
            Assert.Contains("Лебедева Л.Л.", Pdf.Text(Path.ChangeExtension(file, "Pdf")));
            // The archive's one part is the page's html in base64.
            string mht = File.ReadAllText(Path.ChangeExtension(file, "Mht")), body = mht.Substring(mht.IndexOf("\r\n\r\n", mht.IndexOf("base64")));
            Assert.Contains("Content-Type: multipart/related", mht);
            // The part ends at the next -- boundary, which base64 text never contains; the bytes
            // are decoded as UTF-8 and HTML entities undone before the search.
            Assert.Contains("Лебедева Л.Л.", System.Net.WebUtility.HtmlDecode(System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(body.Remove(body.IndexOf("--"))))));
            File.Delete(Path.ChangeExtension(file, "Pdf"));
            File.Delete(Path.ChangeExtension(file, "Mht"));
            var save = (DevExpress.XtraBars.BarItem)typeof(BaseReportUserControl).GetField("btnSave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
            // This module never offers saving, so the inherited save button stays hidden.
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Never, save.Visibility);
        }

        [Fact]
        public void Settings_OpenCentredOnTheHostWindow()
        {
            // A host at (100, 50) measuring 900 by 700 has its centre at (550, 400); the dialog's
            // centre must fall within 2 pixels of that point.
            using (var host = new Form { StartPosition = FormStartPosition.Manual, Location = new System.Drawing.Point(100, 50), Size = new System.Drawing.Size(900, 700) })
            {
                host.Show();
                System.Drawing.Point centre = System.Drawing.Point.Empty;
                Forms.WhenShown<SettingsForm>(form =>
                {
                    centre = new System.Drawing.Point(form.Left + form.Width / 2, form.Top + form.Height / 2);
                    // Setting DialogResult closes the modal dialog as cancelled, and ShowUI then
                    // returns 1.
                    form.DialogResult = DialogResult.Cancel;
                });
                Assert.Equal(1, new AllerelUI().ShowUI(188, "Every visit inventory"));
                Assert.InRange(centre.X, 548, 552);
                Assert.InRange(centre.Y, 398, 402);
            }
        }

        [Fact]
        public void Settings_NeedAManagerAndAnOrderedPeriod()
        {
            var form = new SettingsForm();
            // LoadDataSources fills the lists with the default choice, which passes the check.
            form.LoadDataSources(true);
            Assert.Null(SettingsForm.CheckSettings(form.GetSettings()));
            form.UncheckAll();
            Assert.Equal("Выберите хотя бы одного менеджера", SettingsForm.CheckSettings(form.GetSettings()));
            form.CheckSelectedIds(new List<int> { 20 });
            // Tomorrow as the start lies after the default end, so only the period message remains
            // once a manager is checked.
            form.dateFrom.Value = DateTime.Today.AddDays(1);
            Assert.Equal("Дата начала периода позже даты окончания", SettingsForm.CheckSettings(form.GetSettings()));
        }
    }
}
