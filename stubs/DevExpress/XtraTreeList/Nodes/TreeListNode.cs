// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNode: one row of the tree, with its children, visibility and check state.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        private CheckState checkState;
        private bool visible = true;
        private bool expanded;

        public TreeListNode(int id, TreeList treeList)
        {
            Id = id;
            TreeList = treeList;
            Nodes = new TreeListNodes(treeList, this);
        }

        public int Id { get; private set; }
        public TreeList TreeList { get; private set; }
        public TreeListNodes Nodes { get; private set; }
        public TreeListNode ParentNode { get; internal set; }
        public bool HasChildren { get { return Nodes.Count > 0; } }
        public int Level { get { return ParentNode == null ? 0 : ParentNode.Level + 1; } }
        public object Tag { get; set; }

        public bool Visible
        {
            get { return visible; }
            set { visible = value; TreeList?.RefreshView(); }
        }

        public bool Expanded
        {
            get { return expanded; }
            set { expanded = value; TreeList?.RefreshView(); }
        }

        public CheckState CheckState
        {
            get { return checkState; }
            set { checkState = value; TreeList?.RefreshView(); }
        }

        /// <summary>True only for a fully checked node; setting it checks or unchecks the node.</summary>
        public bool Checked
        {
            get { return CheckState == CheckState.Checked; }
            set { CheckState = value ? CheckState.Checked : CheckState.Unchecked; }
        }

        public object this[object columnID]
        {
            get { return GetValue(columnID); }
            set { SetValue(columnID, value); }
        }

        public object GetValue(object columnID) { return TreeList.GetListValue(Id, FieldOf(columnID)); }

        public void SetValue(object columnID, object value)
        {
            TreeList.SetListValue(Id, FieldOf(columnID), value);
            TreeList.RefreshView();
        }

        /// <summary>
        /// Convert.ToString of the raw value here; DevExpress applies the column's display format.
        /// </summary>
        public string GetDisplayText(object columnID) { return System.Convert.ToString(GetValue(columnID)); }

        private string FieldOf(object columnID)
        {
            var column = columnID as TreeListColumn;
            if (column != null) return column.FieldName;
            if (columnID is int) return TreeList.Columns[(int)columnID].FieldName;
            return columnID as string;
        }
    }
}
