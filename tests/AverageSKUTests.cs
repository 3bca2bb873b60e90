/*
 * Opens the average SKU report through its UI class, sets a date range, checks personnel, a
 * package and products in its controls, and reads the report's DataTable as one text per
 * merchandiser with visits and average products per visit. New invoice lines count only after the
 * update button has run, which also sets the data time shown. The extern alias keeps this module's
 * types apart from the same names in the AU pivot report.
 */
extern alias AverageSKU;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using AverageSKU::CyvaLia;
using AverageSKU::SyraRix.Reports.AverageSKU;
using DevExpress.XtraTreeList.Nodes;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// AverageSKU module (part 009) from its start against the database stand-in, logged in as
    /// "tester" (Орлова, an M2, in common.sql). The report reads March 2024; the update test adds an
    /// April visit.
    /// </summary>
    [Collection("Database")]
    public class AverageSKUTests
    {
        /// <summary>
        /// Sets only the date range; personnel and products are chosen by Choose.
        /// </summary>
        private static AverageSKUControl Open(DateTime from, DateTime to)
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(9, "Средний SKU"));
            var control = (AverageSKUControl)ui.ReportControl;
            control.dateFrom.Value = from;
            control.dateTo.Value = to;
            return control;
        }

        /// <summary>Chooses Орлова's branch and the products of the 0,5 bottle.</summary>
        private static void Choose(AverageSKUControl control)
        {
            // Checks the first personnel node, the user's own branch.
            TreeNode orlova = ((TreeView)control.tPersonnel).Nodes[0];
            orlova.Checked = true;
            // The package is checked before the loop runs over lstProducts.
            control.lstPackages.SetItemChecked(control.lstPackages.FindStringExact("Бутылка 0,5"), true);
            for (int i = 0; i < control.lstProducts.Items.Count; i++)
                control.lstProducts.SetItemChecked(i, true);
        }

        private static string[] Rows(AverageSKUControl control)
        {
            // Each call runs the report again, so a setting changed since the last call shows in
            // the result.
            control.btnReport.PerformClick();
            return ((DataTable)control.gridControl.DataSource).Rows.Cast<DataRow>()
                .Select(r => r["StaffName"] + ": " + r["VisitsCount"] + " / " + r["AverageSKU"]).ToArray();
        }

        [Fact]
        public void StartOffersTheLevelsBelowTheUserHisBranchAndThePackages()
        {
            AverageSKUControl control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));

            // Only the level below the user's own is offered, here just one.
            Assert.Equal(new object[] { UserLevel.M1 }, control.cmbLevel.Items.Cast<object>());
            TreeListNode orlova = control.tPersonnel.Nodes[0];
            Assert.Equal("Орлова О.О. (M2)", orlova["StaffName"]);
            Assert.Equal(2, orlova.Nodes.Count);
            Assert.Equal(3, control.lstPackages.Items.Count);
        }

        [Fact]
        public void ReportAveragesTheChosenProductsPerVisitOfEachMerchandiser()
        {
            AverageSKUControl control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            Choose(control);
            Assert.Equal(3, control.lstProducts.Items.Count);

            // Averages are product lines per visit: 3 over 2 visits gives 1.5, 4 over 2 gives 2.
            Assert.Equal(new[] { "Лебедева Л.Л.: 2 / 1.5", "Морозов М.М.: 2 / 2" }, Rows(control));

            // With the minimal shipment, a line below the product's minimum does not count.
            control.chkMinShipment.Checked = true;
            // The minimum shipment drops one line of the second merchandiser: 3 over 2 visits
            // gives 1.5.
            Assert.Equal(new[] { "Лебедева Л.Л.: 2 / 1.5", "Морозов М.М.: 2 / 1.5" }, Rows(control));
        }

        [Fact]
        public void NewInvoicesCountOnlyAfterTheDataUpdateWhichSetsTheDataTime()
        {
            AverageSKUControl control = Open(new DateTime(2024, 4, 1), new DateTime(2024, 4, 30));
            Choose(control);
            // Before the insert, one visit with one product line.
            Assert.Equal(new[] { "Морозов М.М.: 1 / 1" }, Rows(control));

            // Adds a visit with two invoice lines straight to the database.
            DataAccessLayer.ExecuteNonQuery("INSERT INTO AS_Visit VALUES (90, 10112, '2024-04-15'); INSERT INTO AS_InvoiceLine VALUES (90, 12, 4), (90, 13, 1);");
            // The report does not read the new invoice lines directly, so the result is unchanged
            // until the update.
            Assert.Equal(new[] { "Морозов М.М.: 1 / 1" }, Rows(control));

            control.btnUpdate.PerformClick();
            // After the update the new visit counts: 2 lines in 1 visit gives an average of 2.
            Assert.Equal(new[] { "Лебедева Л.Л.: 1 / 2", "Морозов М.М.: 1 / 1" }, Rows(control));
            // The update is the data time of the day.
            Assert.StartsWith("Данные на " + DateTime.Today.ToShortDateString(), control.lblUpdateTime.Text);
        }

        [Fact]
        public void ReportNeedsPersonnelAndProducts()
        {
            AverageSKUControl control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // CheckSettings returns the first missing choice, personnel before products.
            Assert.Equal("Выберите персонал", control.CheckSettings());
            ((TreeView)control.tPersonnel).Nodes[0].Checked = true;
            Assert.Equal("Выберите продукты", control.CheckSettings());
            // An empty package list is refused with ArgumentException rather than giving no
            // products.
            Assert.Throws<ArgumentException>(() => DataAccessProvider.GetProducts(""));
        }

        [Fact]
        public void CentralDatabaseHasNoUpdateTimeAndNoUpdate()
        {
            // Points the connection at the DW catalog; the finally block restores the default
            // connection for the other tests.
            var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(DataAccessLayer.ConnectionString.ConnectionString) { InitialCatalog = "DW" };
            DataAccessLayer.SetConnectionString(builder.ConnectionString);
            try
            {
                // That database has no update time, so null comes back, and UpdateData returns
                // without an error.
                Assert.Null(DataAccessProvider.GetUpdateData(DateTime.Now));
                DataAccessProvider.UpdateData();
            }
            finally { DataAccessLayer.SetConnectionStringToDefault(); }
        }
    }
}
