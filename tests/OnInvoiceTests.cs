/*
 * Opens the OnInvoice screen through ShowUI and drives its date pickers, territory, distributor
 * and staff trees, actions list and report options. It then reads back the trees, the limits grid
 * and the report DataTable. Changing a date picker reloads the trees and lists for the new period,
 * so tests set the dates before checking anything. CollectSettings gathers the choices into a
 * ReportInfo, CheckSettings validates it, and LoadReport runs it and binds the result to the
 * report grid.
 */
extern alias OnInvoice;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using OnInvoice::SyraRix.Reports.OnInvoice;
using Xunit;

namespace Tests
{
    /// <summary>OnInvoice module (part 026) against the database stand-in.</summary>
    [Collection("Database")]
    public class OnInvoiceTests
    {
        /// <summary>
        /// ShowUI must return 0. dateFrom is set before dateTo, and callers read the screen only
        /// after both are in place.
        /// </summary>
        private static OnInvoiceControl Open(DateTime from, DateTime to)
        {
            var ui = new OnInvoiceUI();
            Assert.Equal(0, ui.ShowUI(126, "On invoice"));
            var control = (OnInvoiceControl)ui.ReportControl;
            control.dateFrom.Value = from;
            control.dateTo.Value = to;
            return control;
        }

        private static TreeNode Node(TreeView tree, string name)
        {
            // The delegate is declared null first so the lambda can call itself. Select is lazy
            // and FirstOrDefault stops at the first match, so the search is depth-first and checks
            // a node before its children. It returns null when no node has the text.
            Func<TreeNodeCollection, TreeNode> find = null;
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Text == name ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            return find(tree.Nodes);
        }

        /// <summary>
        /// Sets every item's check and clears those not named, so each call replaces the whole
        /// selection; items are matched by their ToString text.
        /// </summary>
        private static void CheckActions(OnInvoiceControl control, params string[] names)
        {
            for (int i = 0; i < control.actionsList.Items.Count; i++)
                control.actionsList.SetItemChecked(i, names.Contains(control.actionsList.Items[i].ToString()));
        }

        [Fact]
        public void Trees_ShowTerritoriesDistributorsAndStaffInPostOnTheLastDay()
        {
            var control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // Both sides are sorted, so only the set of towns under the region is compared.
            Assert.Equal(new[] { "Химки", "Подольск" }.OrderBy(s => s), Node(control.territoryTree, "Московская обл.").Nodes.Cast<TreeNode>().Select(n => n.Text).OrderBy(s => s));
            Assert.Equal("ООО Кубань-Трейд", Node(control.distributorsTree, "Краснодарский край").Nodes[0].Text);
            // A closed distributor is absent from the tree for this period.
            Assert.Null(Node(control.distributorsTree, "ООО Юг-Закрыт"));
            // The country (Level 0) is dropped: the head of sales is the root; Волков left his post in 2019.
            Assert.Equal("Директор по продажам", control.staffTree.Nodes.Cast<TreeNode>().Single().Text);
            // Staff no longer in post on the period's last day are hidden. Moving dateTo back to a
            // day when they still held the post brings them back, so the staff tree follows dateTo
            // alone.
            Assert.Null(Node(control.staffTree, "Волков В.В. (M2)"));
            control.dateTo.Value = new DateTime(2019, 6, 30);
            Assert.NotNull(Node(control.staffTree, "Волков В.В. (M2)"));
        }

        [Fact]
        public void Actions_AndLimitPeriods_OfTheChosenPeriod()
        {
            var control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            Assert.Equal(new[] { "Скидка 5% на Жигулевское", "Весенняя акция банка" }, control.actionsList.Items.Cast<object>().Select(i => i.ToString()));
            var limits = (DataTable)control.limitsGrid.DataSource;
            // Limit periods keep the loaded order 21, 11, 12, and period 11 shows 180 spent.
            Assert.Equal(new[] { 21, 11, 12 }, limits.Rows.Cast<DataRow>().Select(r => (int)r["LimitPeriod_ID"]));
            Assert.Equal(180m, limits.Rows.Cast<DataRow>().Single(r => (int)r["LimitPeriod_ID"] == 11)["Spent"]);

            // Moving the period to another month replaces the actions with the single one active
            // then.
            control.dateFrom.Value = new DateTime(2024, 1, 1);
            control.dateTo.Value = new DateTime(2024, 1, 31);
            Assert.Equal("Новогодняя акция", control.actionsList.Items.Cast<object>().Single().ToString());
        }

        [Fact]
        public void MainReport_ByInvoice_ForTheCheckedStaffAndActions()
        {
            var control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // Checking the root staff node selects the whole staff tree.
            control.staffTree.Nodes[0].Checked = true;
            CheckActions(control, "Скидка 5% на Жигулевское", "Весенняя акция банка");
            control.byOrders.Checked = true;
            ReportInfo info = control.CollectSettings();
            // CheckSettings returns null when the settings are complete.
            Assert.Null(OnInvoiceControl.CheckSettings(info));
            DataTable data = control.LoadReport(info);
            // LoadReport binds the very table it returns to the grid. Rows come in the invoice
            // order listed, with discounts 132, 120, 60 and 126.
            Assert.Same(data, control.reportGrid.DataSource);
            Assert.Equal(new[] { "Н-0003", "Н-0002", "Н-0001", "Н-0004" }, data.Rows.Cast<DataRow>().Select(r => (string)r["InvoiceNo"]));
            Assert.Equal(new[] { 132m, 120m, 60m, 126m }, data.Rows.Cast<DataRow>().Select(r => (decimal)r["Discount"]));
        }

        [Fact]
        public void MainReport_ActionSKUsOnly_InTheCheckedCity()
        {
            var control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            control.staffTree.Nodes[0].Checked = true;
            Node(control.territoryTree, "Химки").Checked = true;
            CheckActions(control, "Весенняя акция банка");
            control.byActionSKUs.Checked = true;
            DataTable data = control.LoadReport(control.CollectSettings());
            Assert.Equal(new[] { "Балтика 9 банка", "Туборг банка" }, data.Rows.Cast<DataRow>().Select(r => (string)r["Product"]));
            Assert.All(data.Rows.Cast<DataRow>(), r => Assert.Equal("Магазин Продукты", r["Outlet"]));
        }

        [Fact]
        public void CheckSettings_AsksForAnActionAndStaff_AndAnOrderedPeriod()
        {
            var control = Open(new DateTime(2024, 3, 1), new DateTime(2024, 3, 31));
            // Each call returns one message: first the missing action, then missing staff. Once
            // the dates are reversed the date message comes back although staff is still unchosen,
            // so the period order is checked before the staff.
            Assert.Equal("Выберите хотя бы одну акцию", OnInvoiceControl.CheckSettings(control.CollectSettings()));
            CheckActions(control, "Весенняя акция банка");
            Assert.Equal("Выберите персонал", OnInvoiceControl.CheckSettings(control.CollectSettings()));
            control.dateFrom.Value = new DateTime(2024, 4, 1);
            control.dateTo.Value = new DateTime(2024, 3, 20);
            Assert.Equal("Дата начала периода позже даты окончания", OnInvoiceControl.CheckSettings(control.CollectSettings()));
        }
    }
}
