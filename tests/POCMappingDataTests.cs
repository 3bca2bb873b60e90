/*
 * Drives the POC mapping data report control through the host entry point and checks what it
 * shows: the pivot's printed rows, the flat table, the custom share summary, refreshed categories,
 * write access and the Excel export. Every report test goes through Open, which calls ShowUI for
 * user 104 and takes the ReportControl. LoadReport must run before the pivot rows are read. The
 * shared database collection gives each test the same seeded rows, so the expected counts and
 * totals come straight from that data. The access test changes a static host connection string and
 * restores it in finally, so later tests still see the local catalog.
 */
extern alias POCMappingData;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DevExpress.Data.PivotGrid;
using DevExpress.XtraPrinting;
using Ixvonex.Reports.DataAccess;
using NPOI.XSSF.UserModel;
using POCMappingData::CyvaLia;
using POCMappingData::CyvaLia.POCMappingData.DataProvider;
using Resources = POCMappingData::CyvaLia.POCMappingData.Properties.Resources;
using Xunit;

namespace Tests
{
    /// <summary>POC mapping data module (part 030) against the database stand-in.</summary>
    [Collection("Database")]
    public class POCMappingDataTests
    {
        /// <summary>
        /// Held only for its connection string, which the write-access test rewrites to reach
        /// another catalog.
        /// </summary>
        private readonly DatabaseFixture _db;

        public POCMappingDataTests(DatabaseFixture db)
        {
            _db = db;
        }

        /// <summary>The module as the host opens it: the latest wave, every M4 and every channel chosen.</summary>
        private static AllerelUIControl Open()
        {
            var ui = new AllerelUI();
            // The zero result and the caption are checked before the cast, so a failed open stops
            // here and not at a bad cast.
            Assert.Equal(0, ui.ShowUI(104, "any"));
            Assert.Equal("POC Mapping Data", ui.ReportCaption);
            return (AllerelUIControl)ui.ReportControl;
        }

        private static List<string[]> Rows(IPrintable printable)
        {
            // GetPrintRows gives the pivot as text rows with the header first; materialising them
            // lets the tests index both the first and the last row.
            return printable.GetPrintRows().ToList();
        }

        [Fact]
        public void PivotShowsTheWavesOutletsByM4AndCategory()
        {
            AllerelUIControl control = Open();
            // Open leaves the latest wave, 2, selected, with every M4 and channel id given as a
            // comma-separated string.
            Assert.Equal(2, control.WaveId);
            Assert.Equal("10, 20", control.Staff);
            Assert.Equal("1, 2, 3", control.Channel);

            control.LoadReport();

            // Rows by M4 and M3, a column pair (outlets, volume) per category and for the grand total.
            List<string[]> rows = Rows(control.Pivot);
            Assert.Equal(new[] { "M4", "M3" }, rows[0].Take(2));
            // The grand total pair is always the last two columns, so its position is taken from
            // the header width and not from the number of categories.
            Assert.Equal(new[] { "Grand Total | Кол-во POC", "Grand Total | Объем, дал" }, rows[0].Skip(rows[0].Length - 2));
            // The last row is the grand total for the whole wave: 3 outlets and 1360 in volume.
            Assert.Equal(new[] { "3", "1360" }, rows.Last().Skip(rows[0].Length - 2));
            // Data rows start after the header, and the first column repeats the M4 on each of its
            // M3 rows: two rows under the first M4 and one under the second.
            Assert.Equal(new[] { "Иванов И.И. (M4 Центр)", "Иванов И.И. (M4 Центр)", "Петров П.П. (M4 Юг)" }, rows.Skip(1).Take(3).Select(r => r[0]));
        }

        [Fact]
        public void PrintPreviewShowsThePivotRows()
        {
            AllerelUIControl control = Open();
            control.LoadReport();
            control.ShowPrintPreview();
            // ShowPrintPreview opens a form and does not return it, so the newest preview form is
            // found through OpenForms and its single text box is read.
            var preview = System.Windows.Forms.Application.OpenForms.OfType<DevExpress.XtraPrinting.Preview.PrintPreviewFormEx>().Last();
            string text = preview.Controls.OfType<System.Windows.Forms.TextBox>().Single().Text;
            // The form is closed before the assert, so a failing check does not leave it open for
            // later tests.
            preview.Close();
            Assert.Contains("Петров П.П. (M4 Юг)", text);
        }

        [Fact]
        public void FlatDataListsEveryOutletOfTheChosenChannel()
        {
            AllerelUIControl control = Open();
            // Wave 1 and channel 1 only, with the staff string taken from the opened control, so
            // this query is narrower than the pivot's.
            DataTable flat = DataAccessProvider.GetMappingDataFlat(1, control.Staff, "1");
            control.SetSource(flat);
            control.ShowReport();

            // ShowReport binds the very table passed to SetSource, not a copy of it.
            Assert.Same(flat, control.FlatGrid.DataSource);
            // The ids are sorted because the query's row order is not part of what is checked.
            Assert.Equal(new[] { 1001, 1002, 1003, 1006, 1007 }, flat.Rows.Cast<DataRow>().Select(r => (int)r["POC_ID"]).OrderBy(i => i));
            Assert.Equal("Петров П.П. (M4 Юг)", flat.Select("POC_ID = 1006")[0]["M4"]);
        }

        [Fact]
        public void CustomSummaryGivesEachCellsShareOfTheReport()
        {
            AllerelUIControl control = Open();
            control.LoadReport();
            // Switching the outlet count field to a custom summary makes each of its cells a
            // percentage of the report total.
            control.SetSummaryType(control.Pivot.Fields["POCCount"], PivotSummaryType.Custom);

            List<string[]> rows = Rows(control.Pivot);
            // Index of the first grand total column, the outlet one.
            int total = rows[0].Length - 2;
            // The grand total outlet cell becomes 100, while volume stays a plain sum of 1360
            // because only POCCount was switched.
            Assert.Equal(new[] { "100", "1360" }, rows.Last().Skip(total));
            // One outlet of three under each M3 row.
            Assert.Equal(new[] { "33.33", "33.33", "33.33" }, rows.Skip(1).Take(3).Select(r => r[total]));
        }

        [Fact]
        public void RefreshedCategoriesFollowTheOutletsVolume()
        {
            AllerelUIControl control = Open();
            // RefreshCathegories recomputes each outlet's category and reports success, and the
            // pivot is rebuilt from the new categories.
            Assert.True(control.RefreshCathegories());

            DataTable flat = DataAccessProvider.GetMappingDataFlat(2, control.Staff, control.Channel);
            // For wave 2, the outlets ordered by id come out as A, B, B.
            Assert.Equal(new[] { "A", "B", "B" }, flat.Rows.Cast<DataRow>().OrderBy(r => (int)r["POC_ID"]).Select(r => (string)r["Cathegory"]));
            // The category column pairs now start with A and then B, each pair holding outlets and
            // volume.
            Assert.Equal(new[] { "M4", "M3", "A | Кол-во POC", "A | Объем, дал", "B | Кол-во POC" }, Rows(control.Pivot)[0].Take(5));
        }

        [Fact]
        public void WriteAccessOutsideTheLocalDatabaseIsTheLoginsOwn()
        {
            // Saved so that finally can restore the static host setting even when an assert fails.
            string ldb = HostConfiguration.DBSqlConnection;
            try
            {
                // Pointing the same server at the DW catalog makes IsLDB false, which is the case
                // where write access depends on the login.
                HostConfiguration.DBSqlConnection = _db.ConnectionString.Replace("Initial Catalog=LDB", "Initial Catalog=DW");
                // Resets the data layer so that it takes the changed host string; finally calls it
                // again for the restored string.
                DataAccessLayer.SetConnectionStringToDefault();
                Assert.False(DataAccessLayer.IsLDB);
                Assert.True(DataAccessProvider.UserHasWriteAccess(104));
                Assert.False(DataAccessProvider.UserHasWriteAccess(102));
            }
            finally
            {
                HostConfiguration.DBSqlConnection = ldb;
                DataAccessLayer.SetConnectionStringToDefault();
            }
        }

        [Fact]
        public void AWaveMustBeChosenBeforeTheReport()
        {
            // A control built directly from a user id has no wave yet, so CheckSettings returns
            // the wave-not-selected message; a control opened through the host returns null.
            var control = new AllerelUIControl(104);
            Assert.Equal(Resources.WaveNotSelected, control.CheckSettings());
            Assert.Null(Open().CheckSettings());
        }

        [Fact]
        public void ExportWritesThePivotRows()
        {
            AllerelUIControl control = Open();
            control.LoadReport();
            // A fixed name in the temp folder, deleted once the sheet has been checked.
            string file = Path.Combine(Path.GetTempPath(), "pocmapping.xlsx");
            control.ExportToXlsx(file);
            using (var stream = File.OpenRead(file))
            {
                var sheet = new XSSFWorkbook(stream).GetSheetAt(0);
                // The last sheet row starts with the grand total caption, so the export wrote
                // every pivot row down to the totals.
                Assert.Equal("Grand Total", sheet.GetRow(sheet.LastRowNum).GetCell(0).StringCellValue);
            }
            File.Delete(file);
        }
    }
}
