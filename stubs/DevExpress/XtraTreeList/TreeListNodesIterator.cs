// Stands in for DevExpress.XtraTreeList.TreeListNodesIterator: runs an operation over every node of a tree.
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public partial class TreeListNodesIterator
    {
        private readonly TreeList treeList;

        internal TreeListNodesIterator(TreeList treeList) { this.treeList = treeList; }

        public void DoOperation(TreeListOperation operation) { treeList.Nodes.Accept(operation); }
        public void DoOperation(TreeListNodes nodes, TreeListOperation operation) { nodes.Accept(operation); }
        /// <summary>
        /// Unlike DevExpress, where only this collection's own nodes are processed, this stub also
        /// visits their children.
        /// </summary>
        public void DoLocalOperation(TreeListOperation operation, TreeListNodes nodes) { nodes.Accept(operation); }
    }
}
