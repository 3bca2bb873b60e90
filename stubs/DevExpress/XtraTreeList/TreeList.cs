// Stands in for DevExpress.XtraTreeList.TreeList, built on TreeView: nodes from a self-referencing data source, with check states.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList : TreeView, ISupportInitialize
    {
        private object dataSource;
        private bool syncing;

        public TreeList()
        {
            Columns = new TreeListColumnCollection(this);
            Nodes = new TreeListNodes(this, null);
            NodesIterator = new TreeListNodesIterator(this);
            AfterCheck += TreeList_AfterCheck;
        }

        public new TreeListNodes Nodes { get; private set; }
        public TreeListColumnCollection Columns { get; private set; }
        public TreeListNodesIterator NodesIterator { get; private set; }
        public TreeListOptionsView OptionsView { get; } = new TreeListOptionsView(); 
        public string KeyFieldName { get; set; } = "ID";
        public string ParentFieldName { get; set; } = "ParentID";
        /// <summary>
        /// PopulateNodes does not use this value. Here a row is a root when its parent value is
        /// null or DBNull, matches no row's key, or is its own key. In DevExpress, a row whose
        /// parent field equals RootValue is a root.
        /// </summary>
        public object RootValue { get; set; } = 0;
        public string DataMember { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set { dataSource = value; PopulateNodes(); }
        }

        /// <summary>
        /// Both are empty here. DevExpress suspends the tree's updates between BeginInit and
        /// EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { }

        internal IList List { get { return XtraGrid.Views.Base.BaseView.ResolveList(dataSource, DataMember); } }

        internal object GetListValue(int index, string fieldName)
        {
            var list = List;
            if (list == null || index < 0 || index >= list.Count || string.IsNullOrEmpty(fieldName)) return null;
            var rowView = list[index] as DataRowView;
            if (rowView != null) return rowView.Row.Table.Columns.Contains(fieldName) ? rowView[fieldName] : null;
            var property = TypeDescriptor.GetProperties(list[index])[fieldName];
            return property == null ? null : property.GetValue(list[index]);
        }

        internal void SetListValue(int index, string fieldName, object value)
        {
            var list = List;
            if (list == null || index < 0 || index >= list.Count) return;
            var rowView = list[index] as DataRowView;
            if (rowView != null) rowView.Row[fieldName] = value ?? DBNull.Value;
            else TypeDescriptor.GetProperties(list[index])[fieldName]?.SetValue(list[index], value);
        }

        /// <summary>Builds one node per list row; a row whose parent value matches no key is a root.</summary>
        public void PopulateNodes()
        {
            Nodes.ClearNodes();
            var list = List;
            if (list == null) { RefreshView(); return; }
            if (Columns.Count == 0)
            {
                var properties = list is ITypedList ? ((ITypedList)list).GetItemProperties(null) : list.Count > 0 ? TypeDescriptor.GetProperties(list[0]) : PropertyDescriptorCollection.Empty;
                foreach (PropertyDescriptor property in properties)
                    Columns.AddField(property.Name).Visible = property.Name != KeyFieldName && property.Name != ParentFieldName;
            }
            var nodes = new List<TreeListNode>();
            var byKey = new Dictionary<string, TreeListNode>();
            for (int i = 0; i < list.Count; i++)
            {
                var node = new TreeListNode(i, this);
                nodes.Add(node);
                string key = Convert.ToString(GetListValue(i, KeyFieldName));
                if (!byKey.ContainsKey(key)) byKey[key] = node;
            }
            foreach (var node in nodes)
            {
                object parentValue = GetListValue(node.Id, ParentFieldName);
                TreeListNode parent;
                if (parentValue != null && parentValue != DBNull.Value && byKey.TryGetValue(Convert.ToString(parentValue), out parent) && parent != node)
                    parent.Nodes.AddNode(node);
                else
                    Nodes.AddNode(node);
            }
            RefreshView();
        }

        public TreeListNode FindNodeByKeyID(object keyID)
        {
            TreeListNode found = null;
            Nodes.Accept(new DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationDelegate(n => { if (found == null && Equals(Convert.ToString(n.GetValue(KeyFieldName)), Convert.ToString(keyID))) found = n; }));
            return found;
        }

        public void ExpandAll() { Nodes.Accept(new DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationDelegate(n => n.Expanded = true)); }
        public void CollapseAll() { Nodes.Accept(new DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationDelegate(n => n.Expanded = false)); }

        /// <summary>Shows the visible nodes as tree nodes, with the visible columns' values as text.</summary>
        internal void RefreshView()
        {
            if (syncing) return;
            syncing = true;
            try
            {
                CheckBoxes = OptionsView.ShowCheckBoxes;
                BeginUpdate();
                base.Nodes.Clear();
                Fill(base.Nodes, Nodes);
                EndUpdate();
            }
            finally { syncing = false; }
        }

        private void Fill(TreeNodeCollection target, TreeListNodes nodes)
        {
            var columns = Columns.Cast<TreeListColumn>().Where(c => c.Visible).ToList();
            foreach (TreeListNode node in nodes)
            {
                if (!node.Visible) continue;
                // Each node is a single line of text: the visible columns' values joined by " | ",
                // in place of DevExpress's column cells. An Indeterminate node shows unchecked,
                // because a TreeView check box has only two states.
                var item = new TreeNode(string.Join(" | ", columns.Select(c => Convert.ToString(node.GetValue(c))))) { Tag = node, Checked = node.CheckState == CheckState.Checked };
                target.Add(item);
                Fill(item.Nodes, node.Nodes);
                if (node.Expanded) item.Expand();
            }
        }

        private void TreeList_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (syncing) return;
            var node = e.Node.Tag as TreeListNode;
            if (node == null) return;
            syncing = true;
            try { node.CheckState = e.Node.Checked ? CheckState.Checked : CheckState.Unchecked; }
            finally { syncing = false; }
        }
    }
}
