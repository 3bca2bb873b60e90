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
            control.dateFrom.Value = new DateTime(2019, 1, 1);
            control.dateTo.Value = new DateTime(2019, 12, 31);
            return control;
        }

        private static TreeListNode Node(CheckTree tree, string name, string nameField)
        {
            TreeListNode found = null;
            tree.Nodes.Accept(new TreeListOperationDelegate(n => { if (Equals(n[nameField], name)) found = n; }));
            return found;
        }

        /// <summary>Checks the node's box as a click does.</summary>
        private static void Check(CheckTree tree, string name, string nameField)
        {
            TreeListNode node = Node(tree, name, nameField);
            Func<TreeNodeCollection, TreeNode> find = null;
            find = nodes => nodes.Cast<TreeNode>().Select(n => n.Tag == node ? n : find(n.Nodes)).FirstOrDefault(n => n != null);
            find(((TreeView)tree).Nodes).Checked = true;
        }

        private static int[] Load(ReparationControl control)
        {
            control.btnLoad.PerformClick();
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
            Assert.Equal(new[] { 1, 2 }, Load(control));
        }

        [Fact]
        public void PeriodStartingAfterItsEndIsRejected()
        {
            ReparationControl control = Open();
            Assert.Null(control.CheckSettings());
            control.dateFrom.Value = new DateTime(2020, 1, 1);
            Assert.NotNull(control.CheckSettings());
        }
    }
}
