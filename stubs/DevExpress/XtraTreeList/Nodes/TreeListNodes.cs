// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNodes: the child nodes of a node or the root nodes of a tree.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNodes : IEnumerable
    {
        private readonly List<TreeListNode> list = new List<TreeListNode>();

        public TreeListNodes(TreeList treeList, TreeListNode parentNode) { TreeList = treeList; ParentNode = parentNode; }

        public TreeList TreeList { get; private set; }
        public TreeListNode ParentNode { get; private set; }
        public int Count { get { return list.Count; } }
        public TreeListNode this[int index] { get { return list[index]; } }
        public TreeListNode FirstNode { get { return list.Count > 0 ? list[0] : null; } }
        public TreeListNode LastNode { get { return list.Count > 0 ? list[list.Count - 1] : null; } }

        internal void AddNode(TreeListNode node)
        {
            node.ParentNode = ParentNode;
            list.Add(node);
        }

        internal void ClearNodes() { list.Clear(); }

        public int IndexOf(TreeListNode node) { return list.IndexOf(node); }

        /// <summary>Runs the operation on each node, then (when the operation asks) on its children, depth first.</summary>
        public void Accept(TreeListOperation operation)
        {
            foreach (var node in list.ToArray())
            {
                operation.Execute(node);
                if (node.HasChildren && operation.NeedsVisitChildren(node)) node.Nodes.Accept(operation);
            }
        }

        public IEnumerator GetEnumerator() { return list.GetEnumerator(); }
    }
}
