/*
 * Exercises the budget management screen from end to end. Each test opens BudgetManagementControl
 * in a shown form with a year, an activity type and a channel, drives its combo boxes, grids and
 * buttons, and checks the tree totals, initiative flags and MACO rows. Import tests build real
 * .xlsx workbooks with MakeFile, using YearRow for the first row and BudgetRow for the 18-column
 * data rows. They read back what was stored through the spDW_BM_GetMACO procedure with MacoRow.
 * All tests belong to the Database collection, so xUnit runs them one after another against the
 * same data rather than in parallel.
 */
extern alias BudgetManagement;
using System;
using System.Data;
using System.Drawing;
using Color = System.Drawing.Color;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BudgetManagement::SyraRix.Reports.BudgetManagement;
using BudgetManagement::SyraRix.Reports.BudgetManagement.Utility;
using BudgetManagement::SyraRix.Reports.BudgetManagement.Utility.Exceptions;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// BudgetManagement module (part 010) against the database stand-in, through its screen.
    /// </summary>
    [Collection("Database")]
    public class BudgetManagementTests
    {
        /// <summary>
        /// Eighteen column titles in the order the import checks them: four key columns, the
        /// budget, months 1 to 12 and TOTAL. BudgetRow produces rows of the same width, and the
        /// theory swaps only the first title to trigger the second-row check.
        /// </summary>
        private static readonly string[] Header = { "REGNAME", "SPECNAME", "PACKSIZE", "PACKTYPE", "BUDGET 2025", "1", "2", "3", "4", "5", "6", "7", "8", "9", "10", "11", "12", "TOTAL" };

        /// <summary>
        /// Hosts the control in a visible form before setting the year, activity and channel
        /// combos, then calls LoadReport once so the tree and grids are filled for those values.
        /// The tree test calls LoadReport again after changing the channel.
        /// </summary>
        private static BudgetManagementControl Open(int year, int activityType, int channel)
        {
            var control = new BudgetManagementControl { Caption = "Бюджеты" };
            var form = new Form();
            form.Controls.Add(control);
            form.Show();
            control.cmbYear.SelectedValue = year;
            control.cmbActivity.SelectedValue = activityType;
            control.cmbChannel.SelectedValue = channel;
            control.LoadReport();
            return control;
        }

        /// <summary>A budget file: the year in E1, the header in row 2, then the rows (text in shared strings).</summary>
        private static string MakeFile(object[] firstRow, string[] header, params object[][] rows)
        {
            // Each call gets a fresh name in the temp folder, so repeated runs never share a
            // workbook; callers delete the file when done.
            string fileName = Path.Combine(Path.GetTempPath(), "budget_" + Guid.NewGuid().ToString("N") + ".xlsx");
            using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
            {
                WorkbookPart workbook = document.AddWorkbookPart();
                workbook.Workbook = new Workbook();
                var strings = workbook.AddNewPart<SharedStringTablePart>();
                strings.SharedStringTable = new SharedStringTable();
                var sheetData = new SheetData();
                // Rows are laid out as first row, header, then data, and RowIndex is r + 1, so the
                // first row is sheet row 1 and the header is row 2.
                var all = new[] { firstRow }.Concat(new[] { header.Cast<object>().ToArray() }).Concat(rows).ToList();
                for (int r = 0; r < all.Count; r++)
                {
                    var row = new Row { RowIndex = (uint)(r + 1) };
                    for (int c = 0; c < all[r].Length; c++)
                    {
                        // Numbers are written with the invariant culture, so 0.45 is stored with a
                        // dot whatever the machine's culture.
                        object value = all[r][c];
                        // A null leaves the cell out while later cells keep their column, because
                        // the reference is built from c. YearRow relies on this to put the year in
                        // E1, and a null year yields a first row with no E1 at all.
                        if (value == null)
                            continue;
                        // 'A' + c gives single-letter columns only, so a row may hold at most 26
                        // cells; the 18 header columns reach R.
                        var cell = new Cell { CellReference = (char)('A' + c) + (r + 1).ToString() };
                        if (value is string)
                        {
                            // Each string is appended as a new shared item even if the same text
                            // is already present. The cell stores that item's index, which is the
                            // table's count minus one right after the append: 0 for the first
                            // string, 1 for the second.
                            strings.SharedStringTable.AppendChild(new SharedStringItem(new Text((string)value)));
                            cell.DataType = CellValues.SharedString;
                            cell.CellValue = new CellValue((strings.SharedStringTable.Count() - 1).ToString());
                        }
                        else
                            cell.CellValue = new CellValue(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                        row.AppendChild(cell);
                    }
                    sheetData.AppendChild(row);
                }
                var sheet = workbook.AddNewPart<WorksheetPart>();
                sheet.Worksheet = new Worksheet(sheetData);
                // The single sheet is registered as Budget under the relationship id of its part;
                // disposing the document at the end of the using block writes the package to disk.
                workbook.Workbook.AppendChild(new Sheets(new Sheet { Id = workbook.GetIdOfPart(sheet), SheetId = 1, Name = "Budget" }));
            }
            return fileName;
        }

        private static object[] YearRow(string year)
        {
            // The year string sits at index 4, column E, matching the E1 cell that MakeFile's
            // summary names; the unit text follows in F1.
            return new object[] { "MACO", null, null, null, year, "тыс. руб." };
        }

        private static object[] BudgetRow(string region, string brand, double size, string type, double budget, double month)
        {
            // Five leading cells, twelve copies of the month value and their sum make 18 cells to
            // match Header; for a month value of 60 the TOTAL is 720.
            return new object[] { region, brand, size, type, budget }.Concat(Enumerable.Repeat((object)month, 12)).Concat(new object[] { month * 12 }).ToArray();
        }

        private static DataRow MacoRow(int year, int regionId, int productId)
        {
            // Runs the procedure for the year, filters its first table by region and product, and
            // returns null when no row matches; more than one match makes SingleOrDefault throw.
            return DataAccessLayer.ExecuteStoredProcedure("spDW_BM_GetMACO", new System.Data.SqlClient.SqlParameter("Dt_Year", year)).Tables[0]
                .Select("Region_id = " + regionId + " AND Product_Id = " + productId).SingleOrDefault();
        }

        [Fact]
        public void Tree_SumsTheBudgetOfSubordinatesInTheChannel()
        {
            // Channel -1 must reach Parameters unchanged, and nodes 1 and 1011 must carry the
            // summed budget and fact of the staff below them.
            BudgetManagementControl control = Open(2024, 0, -1);
            Assert.Equal(-1, control.Parameters.Channel);
            AssertNode(control, 1, 400000m, 375000m);
            AssertNode(control, 1011, 200000m, 190000m);

            // Choosing channel 2 and reloading shrinks node 1 to that channel's figures and drops
            // node 1011, so FindNodeByKeyID returns null for it.
            control.cmbChannel.SelectedValue = 2;
            control.LoadReport();
            AssertNode(control, 1, 50000m, 20000m);
            Assert.Null(control.treeBudget.FindNodeByKeyID(1011));
        }

        private static void AssertNode(BudgetManagementControl control, int staffId, decimal budget, decimal fact)
        {
            var node = control.treeBudget.FindNodeByKeyID(staffId);
            Assert.Equal(budget, node.GetValue("Budget"));
            Assert.Equal(fact, node.GetValue("Fact"));
        }

        [Fact]
        public void Initiatives_CountedInTheBudgetThenSetInWork()
        {
            BudgetManagementControl control = Open(2025, 0, -1);
            var table = (DataTable)control.gridInitiatives.DataSource;
            // Flags initiative 8 as counted in the budget directly in the bound table;
            // SaveInitiatives stores it and node 1 is then expected to show 130000.
            table.Select("Initiative_id = 8")[0]["IsBudget"] = true;
            control.SaveInitiatives();
            Assert.Equal(130000m, control.treeBudget.FindNodeByKeyID(1).GetValue("Budget"));

            // The inner DataGridView of the initiatives grid is used so rows can be selected as a
            // user would; SetSelectedInWork then acts on every selected row.
            var grid = control.gridInitiatives.Controls.OfType<DataGridView>().Single();
            grid.ClearSelection();
            foreach (DataGridViewRow row in grid.Rows)
                row.Selected = true;
            control.SetSelectedInWork();
            Assert.All(((DataTable)control.gridInitiatives.DataSource).Rows.Cast<DataRow>(), r => Assert.True(Convert.ToBoolean(r["InWork"])));
        }

        [Fact]
        public void Import_MatchesRegionsAndSkusAndSavesTheMatchedRowsAsMaco()
        {
            BudgetManagementControl control = Open(2024, 0, -1);
            // Three MACO rows exist for the opening year before the import.
            Assert.Equal(3, ((DataTable)control.gridMACO.DataSource).Rows.Count);
            // Four data rows: two complete ones, a second Tula row with no budget and only a
            // first-month value, and an Omsk row.
            string file = MakeFile(YearRow("2025"), Header,
                BudgetRow("Moscow obl", "Zhiguli", 0.5, "Bottle", 1300, 110),
                BudgetRow("Tula", "Baltika", 0.45, "can", 700, 60),
                new object[] { "Tula", "Baltika", 0.45, "can", null, 10.0 },
                BudgetRow("Omsk", "Zhiguli", 0.5, "Bottle", 900, 75));

            // The year in the workbook's E1 replaces the screen's year in Parameters. The import
            // returns 1 and keeps three rows, with the Moscow region mapped to its stored name and
            // the second row matched to product 3.
            Assert.Equal(1, control.ImportFile(file));
            Assert.Equal(2025, control.Parameters.Year);
            var rows = control.importedData.Data.Rows.Cast<BudgetManagement::SyraRix.Reports.BudgetManagement.DataAccess.DataSets.ImportedData.DataRow>().ToList();
            Assert.Equal(3, rows.Count);
            Assert.Equal("Московская обл.", rows[0]["Region_name"]);
            Assert.Equal(3, rows[1].Product_Id);

            // Two rows are saved. The row for region 12 and product 3 holds the Tula figures:
            // budget 700, month 12 value 60, and LE 720, which is 12 × 60, the value BudgetRow
            // writes into TOTAL. Afterwards the MACO grid shows the two saved rows.
            Assert.Equal(2, control.SaveImport());
            DataRow saved = MacoRow(2025, 12, 3);
            Assert.Equal(700.0, saved["BUDGET"]);
            Assert.Equal(720.0, saved["LE"]);
            Assert.Equal(60.0, saved["M12"]);
            Assert.Equal(2, ((DataTable)control.gridMACO.DataSource).Rows.Count);
            File.Delete(file);
        }

        [Fact]
        public void InWork_RefusedByTheProcedureShowsItsMessage()
        {
            BudgetManagementControl control = Open(2024, 0, -1);
            // Switches to the initiatives tab and selects only the row whose Initiative_id is 4,
            // looked up through viewInitiatives by grid row index.
            control.tabControl.SelectedTabPageIndex = 1;
            var grid = control.gridInitiatives.Controls.OfType<DataGridView>().Single();
            grid.ClearSelection();
            grid.Rows.Cast<DataGridViewRow>().Single(r => Equals(control.viewInitiatives.GetRowCellValue(r.Index, "Initiative_id"), 4)).Selected = true;
            string message = null;
            // The message is captured instead of waiting for a user, then compared with the
            // refusal text.
            Forms.WhenMessageShown(m => message = m);
            // The button is enabled before PerformClick so the click handler runs.
            control.btnInWork.Enabled = true;
            control.btnInWork.PerformClick();
            Assert.Equal("Only initiatives counted in the budget can be set in work", message);
        }

        [Fact]
        public void Import_KeepsTheChosenRegionFilter()
        {
            BudgetManagementControl control = Open(2024, 0, -1);
            // Region 12 is chosen before importing; it is the region the Tula rows are saved under
            // in the import test above, so only one of the two imported rows stays visible.
            control.cmbRegion.SelectedValue = 12;
            string file = MakeFile(YearRow("2024"), Header, BudgetRow("Moscow obl", "Zhiguli", 0.5, "Bottle", 1300, 110),
                BudgetRow("Tula", "Baltika", 0.45, "can", 700, 60));
            control.ImportFile(file);
            Assert.Equal(1, control.viewMACO.RowCount);
            File.Delete(file);
        }

        [Fact]
        public void Import_RejectsTheWholeFileForARowThatIsNoNumber()
        {
            BudgetManagementControl control = Open(2024, 0, -1);
            // Index 7 is the month 3 cell, replaced by text that is not a number.
            object[] bad = BudgetRow("Tula", "Zhiguli", 0.5, "Bottle", 500, 40);
            bad[7] = "сорок";
            string file = MakeFile(YearRow("2024"), Header, BudgetRow("Tula", "Zhiguli", 0.5, "Bottle", 480, 40), bad);

            // The whole import fails with FormatException: importedData stays null, and the stored
            // budget for region 12, product 1 keeps 500 rather than taking the 480 of the valid
            // first row.
            Assert.Throws<FormatException>(() => control.ImportFile(file));
            Assert.Null(control.importedData);
            Assert.Equal(500.0, MacoRow(2024, 12, 1)["BUDGET"]);
            File.Delete(file);
        }

        [Theory]
        [InlineData(null, "REGNAME", "ImportError_FirstRow")]
        [InlineData("20", "REGNAME", "ImportError_WrongYear")]
        [InlineData("2024", "REGION", "ImportError_SecondRow")]
        public void Import_ChecksTheYearAndTheHeader(string year, string firstColumn, string error)
        {
            BudgetManagementControl control = Open(2024, 0, -1);
            // Only the first header title is replaced, so the other 17 still match.
            string file = MakeFile(YearRow(year), new[] { firstColumn }.Concat(Header.Skip(1)).ToArray(), BudgetRow("Tula", "Zhiguli", 0.5, "Bottle", 480, 40));

            var exception = Assert.Throws<WrongFormatException>(() => control.ImportFile(file));
            // The expected text is read from the module's non-public static Resource property, so
            // the test follows the resource wording. The second-row message is a format string
            // filled with the expected title and the one found.
            string expected = (string)typeof(BudgetManagementControl).Assembly.GetType("SyraRix.Reports.BudgetManagement.Resource")
                .GetProperty(error, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).GetValue(null);
            Assert.Equal(error == "ImportError_SecondRow" ? string.Format(expected, "REGNAME", "REGION") : expected, exception.Message);
            File.Delete(file);
        }

        [Fact]
        public void Screen_OfALoginWithoutAccessCannotChangeBudgets()
        {
            // For a login without access, saving initiatives and importing are disabled as soon as
            // the screen opens.
            BudgetManagementControl control = Open(2024, 0, -1);
            Assert.False(control.btnSaveInitiatives.Enabled);
            Assert.False(control.btnImport.Enabled);
        }

        [Fact]
        public void Drawers_NeedAColourAndFillTheProgressShare()
        {
            var drawers = new ReportDrawers();
            // A name without a colour part yields no drawer, while progress_Red_Black yields one.
            Assert.Null(drawers.GetDrawer("PROGRESS"));
            DrawFunction draw = drawers.GetDrawer("progress_Red_Black");
            using (var bitmap = new Bitmap(200, 10))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                // A 200 × 10 cell on a white bitmap. Drawing the value 40 must return true and
                // fill red to a point between x 75 and x 85, around 80, which is 40 % of the
                // 200-pixel width.
                var args = new CustomDrawNodeCellEventArgs(graphics, new Rectangle(0, 0, 200, 10), new AppearanceObject(), null, null);
                Assert.True(draw(null, args, 40m, args.Bounds));
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(75, 1).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(85, 1).ToArgb());
            }
        }
    }
}
