/*
 * Exercises the PTR/PTW prices control and its static DataProvider. The tests cover access levels
 * by login, settings validation, showing prices for the ticked products, template upload and
 * download, CSV import with one rejected row per type, and saving edited rows. DataProvider keeps
 * its handler in a static field, so every change of connection goes through UseConnection, which
 * sets the host string and clears that field. The constructor and Dispose both reset to the
 * fixture's connection, so a test that switches login leaves none behind. OpenReport hosts the
 * control on a shown form so that its child controls exist before the tests search them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Ixvonex.Reports.DataAccess;
using SyraRix.Reports.PTRWprices;
using SyraRix.Reports.PTRWprices.DataAccess;
using SyraRix.Reports.PTRWprices.Models;
using SyraRix.Reports.PTRWprices.Utils;
using Xunit;

namespace Tests
{
    /// <summary>PTR/PTW prices module (part 032) against the database stand-in.</summary>
    [Collection("Database")]
    public class PTRWpricesTests : IDisposable
    {
        private readonly DatabaseFixture _db;
        /// <summary>
        /// The form hosting the current test's control; Dispose releases it.
        /// </summary>
        private Form _form;

        public PTRWpricesTests(DatabaseFixture db)
        {
            _db = db;
            UseConnection(db.ConnectionString);
        }

        public void Dispose()
        {
            if (_form != null)
                _form.Dispose();
            UseConnection(_db.ConnectionString);
        }

        /// <summary>DataProvider keeps one handler for good: a new connection string needs a new one.</summary>
        static void UseConnection(string connectionString)
        {
            HostConfiguration.DBSqlConnection = connectionString;
            // Clearing the private static field makes the next DataProvider call build a handler
            // from the new string; without this the previous login would still be used.
            typeof(DataProvider).GetField("_db", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        string WithLogin(string login)
        {
            // Same server, catalog and password, with only the user id replaced, so access is
            // judged by the login alone.
            return new SqlConnectionStringBuilder(_db.ConnectionString) { UserID = login }.ConnectionString;
        }

        PTRWpricesControl OpenReport()
        {
            var control = new PTRWpricesControl(AccessLevel.ReadWrite);
            _form = new Form { Width = 1200, Height = 700 };
            _form.Controls.Add(control);
            _form.Show();
            // Showing the form and pumping its messages lets the control finish creating and
            // loading its children before the test looks them up.
            Application.DoEvents();
            return control;
        }

        [Fact]
        public void AccessLevelIsTheLoginsAndAnyFailureGivesNone()
        {
            Assert.Equal((int)AccessLevel.ReadWrite, DataProvider.GetUserAccesLevel());
            UseConnection(WithLogin("price_viewer"));
            // price_viewer is read-only and an unknown login gets None.
            Assert.Equal((int)AccessLevel.ReadOnly, DataProvider.GetUserAccesLevel());
            UseConnection(WithLogin("somebody_else"));
            Assert.Equal((int)AccessLevel.None, DataProvider.GetUserAccesLevel());
            // Port 1 with a two-second timeout and no pooling cannot be reached, and the failed
            // connection also maps to None instead of throwing.
            UseConnection("Data Source=127.0.0.1,1;Initial Catalog=LDB;User ID=tester;Password=x;Connect Timeout=2;Pooling=false");
            Assert.Equal((int)AccessLevel.None, DataProvider.GetUserAccesLevel());
        }

        [Fact]
        public void ValidateListsEveryProblemWithoutALeadingNewline()
        {
            var settings = new Settings
            {
                DateFrom = new DateTime(2026, 12, 2, 9, 0, 0),
                DateTo = new DateTime(2026, 12, 2),
                CountryId = string.Empty,
                DistributorsId = new List<string> { "101" },
                CustomersId = new List<string>(),
                NetworksId = new List<string> { "11" },
                PriceTypes = new List<PtRwTypes> { PtRwTypes.PTWPrices }
            };
            // The start at 9:00 and the end at midnight of the same day raise no message, so dates
            // are compared by day; the empty country and empty customer list give the two
            // messages, joined by a newline with none before the first.
            Assert.Equal("Не выбрано ни одного региона!\nНе выбрано ни одной ТС!", settings.Validate());

            settings.DateTo = DateTime.MinValue;
            // A MinValue end counts as empty, and its message comes first, ahead of the start-date
            // message.
            Assert.StartsWith("Дата не может быть пустой!\nДата начала периода", settings.Validate());
        }

        [Fact]
        public void ShowingWithTheRegionLeftEmptyOnlyTellsWhatIsMissing()
        {
            var report = OpenReport();
            report.SelectedType = PtRwTypes.PTRPrices;

            // With no region set, ShowPrices returns the message, leaves Rows null and puts the
            // same text in the status.
            Assert.Equal("Не выбрано ни одного региона!", report.ShowPrices());
            Assert.Null(report.Rows);
            Assert.Equal("Не выбрано ни одного региона!", report.StatusText);
        }

        [Fact]
        public void PricesAreShownForTheTickedProductsOnly()
        {
            var report = OpenReport();
            report.SelectedType = PtRwTypes.PTWPrices;
            report.SelectedRegion = 1;
            // The products tree holds groups at the top level and SKUs one level down, each SKU
            // carrying its id in Tag.
            var products = (TreeView)report.Controls.Find("products", true).Single();
            Assert.Equal(new[] { "Безалкогольные", "Пиво светлое", "Пиво темное" }, products.Nodes.Cast<TreeNode>().Select(n => n.Text));
            var skus = products.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).ToList();
            Assert.Equal(4, skus.Count);

            foreach (var sku in skus)
                sku.Checked = (int)sku.Tag == 1002;
            Assert.Equal(string.Empty, report.ShowPrices());
            Assert.NotEmpty(report.Rows);
            Assert.All(report.Rows.Cast<PTW>(), r => Assert.Equal("P1002", r.ProductCode));

            skus.ForEach(n => n.Checked = false);
            // With every SKU unticked the product check fails, even though the region is still
            // set.
            Assert.Equal("Не выбрано ни одного продукта!", report.ShowPrices());
        }

        [Fact]
        public void TemplateOfATypeIsUploadedAndDownloaded()
        {
            var report = OpenReport();
            report.SelectedType = PtRwTypes.RegularDiscounts;
            string upload = Path.GetTempFileName(), download = Path.GetTempFileName();
            try
            {
                // Raw bytes rather than text, so any encoding step on the way would make the
                // download differ.
                File.WriteAllBytes(upload, new byte[] { 0x50, 0x4B, 3, 4, 0, 0xFF });
                report.UploadTemplate(upload);
                Assert.True(report.DownloadTemplate(download));
                Assert.Equal(File.ReadAllBytes(upload), File.ReadAllBytes(download));

                report.SelectedType = PtRwTypes.PromoDiscountsNet;
                // Templates are kept per type: after switching type there is none,
                // DownloadTemplate returns false and the status says it is not loaded.
                Assert.False(report.DownloadTemplate(download));
                Assert.Contains("не загружен", report.StatusText);
            }
            finally
            {
                File.Delete(upload);
                File.Delete(download);
            }
        }

        /// <summary>
        /// Each case gives the type, its CSV header, three data rows of which only the third is
        /// bad, and a fragment of the expected error.
        /// </summary>
        public static IEnumerable<object[]> Files()
        {
            // The good rows mix comma and point decimals and dotted and ISO dates, all of which
            // must load; -5 is refused as a price.
            yield return new object[] { PtRwTypes.PTRPrices, "DISTR_Id;Cust_Id;GrdCode;HLCode;ProductCode;Price;StartDate;EndDate",
                "102;502;GRD02;HL02;P1003;33,30;01.12.2026;31.12.2027\n101;501;GRD01;HL01;P1002;34.10;2026-12-01;31.12.2027\n101;501;GRD01;HL01;P1001;-5;01.12.2026;31.12.2027",
                "Неверная цена \"-5\"" };
            yield return new object[] { PtRwTypes.PTWPrices, "Cust_Id;HLCode;ProductCode;Price;StartDate;EndDate",
                "502;HL01;P1002;33,30;01.12.2026;31.12.2027\n503;HL03;P1004;35;01.12.2026;31.12.2027\n501;HL01;P1001;40;31.12.2027;01.12.2026",
                "Дата начала больше даты окончания" };
            yield return new object[] { PtRwTypes.RegularDiscounts, "Cust_Id;Ol_ID;PercentD;StartDate;EndDate",
                "501;9002;3,3;01.12.2026;31.12.2027\n503;9004;2;01.12.2026;31.12.2027\n501;9003;2;01.12.2026;31.12.2027",
                "Точка \"9003\" не относится к ТС" };
            yield return new object[] { PtRwTypes.RegularDiscountsNet, "Cust_Id;GrdCode;PercentD;StartDate;EndDate",
                "502;GRD03;3,3;01.12.2026;31.12.2027\n503;GRD01;4;01.12.2026;31.12.2027\n501;GRD99;5;01.12.2026;31.12.2027",
                "Не найдена сеть \"GRD99\"" };
            yield return new object[] { PtRwTypes.PromoDiscounts, "Cust_Id;Cust_NAME;ProductCode;ProductName;PercentD;StartDate;EndDate;NomerPS;NamePS",
                "501;ТС Пятерочка;P1002;Светлое 0.5 банка;3,3;01.12.2026;31.12.2026;PS-201;Новогодняя\n502;ТС Магнит;P1004;Квас;12;01.12.2026;31.12.2026;PS-202;Зимний квас\n503;ТС Лента;P1001;Светлое;150;01.12.2026;31.12.2026;PS-203;Много",
                "Скидка не может быть больше 100%" };
            yield return new object[] { PtRwTypes.PromoDiscountsNet, "DISTR_Id;Cust_Id;GrdCode;HLCode;PercentD;StartDate;EndDate",
                "101;501;GRD01;HL02;3,3;01.12.2026;31.12.2026\n102;502;GRD02;HL03;6;01.12.2026;31.12.2026\n101;501;GRD01;HL01;5;32.12.2026;31.12.2026",
                "Неверная дата начала \"32.12.2026\"" };
        }

        [Theory]
        [MemberData(nameof(Files))]
        public void ImportedFileIsSavedAndItsBadRowComesBack(PtRwTypes type, string header, string rows, string fault)
        {
            string path = Path.Combine(Path.GetTempPath(), "ptrw_" + type + ".csv");
            // Header first and every row ending with a newline; UTF-8 keeps the Cyrillic names of
            // the promo case intact.
            File.WriteAllText(path, header + "\n" + rows + "\n", Encoding.UTF8);
            var report = OpenReport();
            report.SelectedType = type;

            // ImportFile saves the good rows and returns the rejected ones in a table with the
            // file's columns plus ErrorMessage.
            DataTable rejected = report.ImportFile(path);

            Assert.Equal(1, rejected.Rows.Count);
            Assert.Equal(header.Split(';').Concat(new[] { "ErrorMessage" }), rejected.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The rejected row is the third one, recognised by its first field.
            Assert.Equal(rows.Split('\n')[2].Split(';')[0], rejected.Rows[0][0]);
            Assert.Contains(fault, (string)rejected.Rows[0]["ErrorMessage"]);
            // Two of the three rows loaded and one was rejected.
            Assert.Equal("Загружено строк: 2, отклонено: 1", report.StatusText);

            report.SelectedRegion = 1;
            Assert.Equal(string.Empty, report.ShowPrices());
            var shown = report.Rows.Cast<ISourceModel>().ToList();
            // Each case's first row carries 33,30 or 3,3, read as 33.3 or 3.3, and it must show
            // for region 1 with status 1.
            Assert.Contains(shown, r => (r.GetValue() == 33.3m || r.GetValue() == 3.3m) && r.GetStatus() == 1);
        }

        [Fact]
        public void EditedRowsAreSavedAndARowThatFailsKeepsItsValues()
        {
            // PTW filter: customers 501 to 503 and products 1001 and 1002 over 2026, price status
            // 1.
            var settings = new Settings
            {
                CountryId = "1", DateFrom = new DateTime(2026, 1, 1), DateTo = new DateTime(2026, 12, 31), PriceStatus = 1,
                DistributorsId = new List<string>(), CustomersId = new List<string> { "501", "502", "503" },
                NetworksId = new List<string>(), ProductsId = new List<string> { "1001", "1002" }
            };
            // The settings tables are created and filled from these settings before GetPTWView
            // reads them.
            DataProvider.InitSettingsTable();
            DataProvider.PopulateSettingsTables(settings);
            var shown = DataProvider.GetPTWView(settings);
            Assert.All(shown, r => Assert.Contains(r.ProductCode, new[] { "P1001", "P1002" }));
            Assert.All(shown, r => Assert.Equal(1, r.status));

            // Edit data is loaded by the ids of the shown rows, one row per id.
            var loaded = DataProvider.GetEditPTWData(shown.Select(r => r.Id).ToList(), PtRwTypes.PTWPrices);
            Assert.Equal(shown.Count, loaded.Count);
            var good = loaded[0];
            var bad = loaded[1];
            // The good row raises the price by 1.25, moves the end date and sets status 2; the bad
            // one starts after it ends.
            var rows = new Dictionary<long, EditModel>
            {
                { good.Id, new EditModel { Id = good.Id, Value = good.Price + 1.25m, StartDate = good.StartDate, EndDate = new DateTime(2027, 3, 31), Status = 2 } },
                { bad.Id, new EditModel { Id = bad.Id, Value = 10m, StartDate = new DateTime(2027, 1, 1), EndDate = new DateTime(2026, 1, 1) } }
            };

            // SaveEditedPTWData returns every row as it now stands, with ErrorMessage set where
            // the save failed.
            var answer = DataProvider.SaveEditedPTWData(rows, PtRwTypes.PTWPrices);

            var saved = answer.Single(r => r.Id == good.Id);
            Assert.Null(saved.ErrorMessage);
            Assert.Equal(good.Price + 1.25m, saved.Price);
            Assert.Equal(new DateTime(2027, 3, 31), saved.EndDate);
            Assert.Equal(2, saved.status);
            // login records the connection's user.
            Assert.Equal("tester", saved.login);
            var failed = answer.Single(r => r.Id == bad.Id);
            Assert.Equal("Дата начала больше даты окончания", failed.ErrorMessage);
            // The failed row keeps its stored price, not the 10 that was sent.
            Assert.Equal(bad.Price, failed.Price);
            // With status 2 the saved row no longer matches the PriceStatus 1 filter, so the view
            // drops it.
            Assert.DoesNotContain(DataProvider.GetPTWView(settings), r => r.Id == good.Id);
        }
    }
}
