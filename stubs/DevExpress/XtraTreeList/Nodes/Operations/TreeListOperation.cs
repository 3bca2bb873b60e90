// Stands in for DevExpress.XtraTreeList.Nodes.Operations.TreeListOperation: work done on each node of a traversal.
namespace DevExpress.XtraTreeList.Nodes.Operations
{
    public abstract partial class TreeListOperation
    {
        public abstract void Execute(TreeListNode node);
        public virtual bool NeedsVisitChildren(TreeListNode node) { return true; }
    }
}
