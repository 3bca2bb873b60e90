// Stands in for DevExpress.XtraTreeList.Nodes.TreeListNode: the top-level node above a node.
namespace DevExpress.XtraTreeList.Nodes
{
    public partial class TreeListNode
    {
        public TreeListNode RootNode { get { return ParentNode == null ? this : ParentNode.RootNode; } }
    }
}
