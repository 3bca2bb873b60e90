using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace SyraRix.Reports.EquipmentAccounting
{
    /// <summary>
    /// A tree of the settings form with check boxes: checking a node checks its branch, and a parent
    /// shows whether all, some or none of its children are checked.
    /// </summary>
    class CheckTree : TreeList
    {
        public CheckTree()
        {
            OptionsView.ShowCheckBoxes = true;
            Dock = DockStyle.Fill;
            AfterCheck += (s, e) =>
            {
                var node = e.Node.Tag as TreeListNode;
                if (node != null)
                    On_AfterCheckNode(node);
            };
        }

        /// <summary>
        /// Shows a tree table: its first column is the key, the second the parent key, and only the
        /// name column is shown.
        /// </summary>
        public void Bind(DataTable table, string nameField)
        {
            Columns.Clear();
            KeyFieldName = table.Columns[0].ColumnName;
            ParentFieldName = table.Columns[1].ColumnName;
            Columns.AddField(nameField).Visible = true;
            DataSource = table;
            ExpandAll();
        }

        public void On_AfterCheckNode(TreeListNode node)
        {
            CheckState state = node.CheckState == CheckState.Checked ? CheckState.Checked : CheckState.Unchecked;
            node.Nodes.Accept(new TreeListOperationDelegate(n => n.CheckState = state));

            for (TreeListNode parent = node.ParentNode; parent != null; parent = parent.ParentNode)
            {
                List<TreeListNode> children = parent.Nodes.ToList();
                if (children.All(n => n.CheckState == CheckState.Checked))
                    parent.CheckState = CheckState.Checked;
                else if (children.All(n => n.CheckState == CheckState.Unchecked))
                    parent.CheckState = CheckState.Unchecked;
                else
                    parent.CheckState = CheckState.Indeterminate;
            }
        }

        /// <summary>
        /// Ids of the checked nodes whose Level is the given one; of the checked leaves when level is null.
        /// </summary>
        public List<int> GetCheckedIds(int? level)
        {
            var ids = new List<int>();
            Nodes.Accept(new TreeListOperationDelegate(n =>
            {
                bool isItem = level.HasValue ? Convert.ToInt32(n["Level"]) == level.Value : !n.HasChildren;
                if (isItem && n.CheckState == CheckState.Checked)
                    ids.Add(Convert.ToInt32(n[KeyFieldName]));
            }));
            return ids;
        }
    }
}
