// Stands in for DevExpress.XtraTreeList.Nodes.Operations.TreeListOperationDelegate: an operation given as a delegate.
using System;

namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public partial class TreeListOperationDelegate : TreeListOperation
    {
        private readonly Action<TreeListNode> action;
        public TreeListOperationDelegate(Action<TreeListNode> action) { this.action = action; }
        public override void Execute(TreeListNode node) { action(node); }
    }
}
