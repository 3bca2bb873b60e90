// Stands in for DevExpress.XtraTreeList.TreeListNodesIterator: runs a delegate over every node.
using System;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public partial class TreeListNodesIterator
    {
        public void DoOperation(Action<TreeListNode> operation) { DoOperation(new TreeListOperationDelegate(operation)); }
    }
}
