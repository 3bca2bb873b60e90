/*
 * Exercises the equipment repairs module through its filter controls. Open starts the module with
 * report id 180 and sets the period to all of 2019. Each test checks nodes in one or more filter
 * trees, presses Load and compares the repair ids the grid shows. Check finds the WinForms
 * TreeNode whose Tag is the wanted DevExpress node and sets its Checked property, so the tree's
 * own check handling runs as it does for a click. Private filter controls are reached by
 * reflection through Field.
 */
extern alias EquipmentReparation;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using EquipmentReparation::CyvaLia;
using EquipmentReparation::SyraRix.Reports.EquipmentAccounting;
using EquipmentReparation::SyraRix.Reports.EquipmentReparation;
using Xunit;

namespace Tests
{
    /// <summary>
    /// EquipmentReparation module (part 017) from its start against the database stand-in; the
    /// module reads the central procedures whatever the database.
    /// </summary>
    [Collection("Database")]
    public class EquipmentReparationTests
    {
        private static ReparationControl Open()
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(180, "Ремонты оборудования"));
            var control = (ReparationControl)ui.ReportControl;
            // Every expected id list below is for this 2019 period; CheckSettings accepts it, as
            // the last test shows.
            control.dateFrom.Value = new DateTime(2019, 1, 1);
            control.dateTo.Value = new DateTime(2019, 12, 31);
            return control;
        }

        private static TreeListNode Node(CheckTree tree, string name, string nameField)
        {
            TreeListNode found = null;
            // When several nodes match, the last one visited wins; null comes back when none
            // matches.
            tree.Nodes.Accept(new TreeListOperationDelegate(n => { if (Equals(n[nameField], name)) found = n; }));
            return found;
        }

        /// <summary>Checks the node's box as a click does.</summary>
        private static void Check(CheckTree tree, string name, string nameField)
        {
            TreeListNode node = Node(tree, name, nameField);
            Func<TreeNodeCollection, TreeNode> find = null;
            // find is first declared as null so the lambda can call itself; it searches depth
            // first and returns the first TreeNode whose Tag is the DevExpress node, or null.
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Tag == node ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            // CheckTree's own Nodes are DevExpress nodes, so the cast reaches the WinForms
            // TreeView's nodes; a missing name gives null here and the assignment throws.
            find(((TreeView)tree).Nodes).Checked = true;
        }

        private static int[] Load(ReparationControl control)
        {
            control.btnLoad.PerformClick();
            // The grid is bound to a DataView, so the ids come back in the view's order and the
            // tests compare ordered arrays.
            return ((DataView)control.gridControl.DataSource).Cast<DataRowView>().Select(r => (int)r["POSRepairs_ID"]).ToArray();
        }

        [Fact]
        public void StartLoadsTheTerritoryDistributorCustomerAndStaffTrees()
        {
            ReparationControl control = Open();

            Assert.Equal("Россия", control.tTerritory.Nodes[0]["FieldName"]);
            Assert.Equal("Краснодарский край", Node(control.tDistributors, "ООО Кубань-Трейд", "FieldName").ParentNode["FieldName"]);
            Assert.Equal("Тула", Node(control.tPoses, "Ресторан \"Самовар\"", "GeographyName").ParentNode["GeographyName"]);
            // Today's staff from the RMs down: the head and those who left are not there.
            Assert.Equal(2, control.tStaffing.Nodes.Count);
            Assert.Null(Node(control.tStaffing, "Волков В.В.", "Name"));
        }

        [Fact]
        public void RepairsOfTheChosenTerritoryComeInApplicationOrder()
        {
            ReparationControl control = Open();
            Check(control.tTerritory, "Тула", "FieldName");

            // Only repairs 4 and 5 belong to that city, and they come in application order.
            Assert.Equal(new[] { 4, 5 }, Load(control));
        }

        [Fact]
        public void DistributorAndStaffChoicesNarrowTogether()
        {
            ReparationControl control = Open();
            Check(control.tDistributors, "ООО Подмосковье-Дистрибуция", "FieldName");
            Assert.Equal(new[] { 1, 2, 3 }, Load(control));

            // Equipment 3's merchandiser has left, so today's staff tree cannot choose it.
            Check(control.tStaffing, "Сидоров С.С. (SV Москва)", "Name");
            // The staff choice is intersected with the distributor choice, so repair 3, whose
            // merchandiser is no longer in the tree, drops out.
            Assert.Equal(new[] { 1, 2 }, Load(control));
        }

        private static T Field<T>(ReparationControl control, string name)
        {
            // The filter controls are private fields, read by name from ReparationControl.
            return (T)typeof(ReparationControl).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
        }

        [Theory]
        [InlineData("tWarehouses", "FieldName", "Склад Тула", new[] { 4, 5 })]
        [InlineData("tServiceCentres", "Name", "СЦ Краснодар", new[] { 6 })]
        [InlineData("tModels", "Name", "Кега-охладитель", new[] { 3, 6 })]
        [InlineData("tBrands", "Name", "Жигулевское", new[] { 1, 2, 4 })]
        [InlineData("tManufacturers", "Name", "Lindr", new[] { 3, 6 })]
        [InlineData("tStatuses", "Name", "Выполнена", new[] { 1, 2, 4, 5 })]
        public void CheckedListItemNarrowsTheRepairs(string tree, string nameField, string name, int[] expected)
        {
            // Each row names a private tree, the column holding node names, one node, and the
            // repairs left when only that node is checked.
            ReparationControl control = Open();
            Check(Field<CheckTree>(control, tree), name, nameField);
            Assert.Equal(expected, Load(control));
        }

        [Theory]
        [InlineData("chkRepeated", 2)]
        [InlineData("chkDiagnostic", 5)]
        [InlineData("chkFalseAlarm", 4)]
        public void KindOfApplicationKeepsOnlySuchRepairs(string box, int expected)
        {
            ReparationControl control = Open();
            // Each box keeps only one kind of application, leaving a single repair.
            Field<CheckBox>(control, box).Checked = true;
            Assert.Equal(new[] { expected }, Load(control));
        }

        [Theory]
        [InlineData("productionFrom", "2018-01-01", new[] { 4, 6 })]
        [InlineData("repairFrom", "2019-08-01", new[] { 2, 5 })]
        [InlineData("repairTo", "2019-05-01", new[] { 1 })]
        public void ProductionAndRepairDatesNarrowTheRepairs(string picker, string date, int[] expected)
        {
            ReparationControl control = Open();
            DateTimePicker box = Field<DateTimePicker>(control, picker);
            // The picker's box is checked so that its date is applied as a bound.
            box.Checked = true;
            box.Value = DateTime.Parse(date);
            Assert.Equal(expected, Load(control));
        }

        [Fact]
        public void DetailsAddTheWorksAndTheBreakageTypeAsAsked()
        {
            ReparationControl control = Open();
            // With no detail boxes checked, each repair is one row, so repair 1 appears once.
            Assert.Equal(new[] { 1 }, Load(control).Where(id => id == 1));
            control.chkWorks.Checked = control.chkBreakageTypes.Checked = true;
            Check(control.tServiceCentres, "СЦ Москва", "Name");
            // Works and breakage types add no extra rows for these three repairs of that service
            // centre.
            Assert.Equal(new[] { 1, 2, 3 }, Load(control));
            control.chkSpareParts.Checked = true;
            // Spare parts give a row per part, so repairs 1 and 3 each appear twice.
            Assert.Equal(new[] { 1, 1, 2, 3, 3 }, Load(control));
            DataRowView first = ((DataView)control.gridControl.DataSource).Cast<DataRowView>().First(r => (string)r["DetailKind"] == "Работа");
            Assert.Equal("Заправка хладагентом", first["DetailName"]);
            Assert.Equal("Холодильный контур", first["BreakageType"]);
            // A works row has its breakage type filled but no Breakage value.
            Assert.Equal(DBNull.Value, first["Breakage"]);
        }

        [Fact]
        public void PeriodStartingAfterItsEndIsRejected()
        {
            ReparationControl control = Open();
            Assert.Null(control.CheckSettings());
            control.dateFrom.Value = new DateTime(2020, 1, 1);
            // A start after the end makes CheckSettings return a message instead of null.
            Assert.NotNull(control.CheckSettings());
        }
    }
}
