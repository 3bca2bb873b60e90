// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNodes: the nodes as IEnumerable<TreeListNode>, for LINQ.
using System.Collections.Generic;

namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNodes : IEnumerable<TreeListNode>
    {
        IEnumerator<TreeListNode> IEnumerable<TreeListNode>.GetEnumerator() { return list.GetEnumerator(); }
    }
}
