// Stands in for DevExpress.XtraTreeList.TreeList: UncheckAll, clearing the check state of every node.
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace DevExpress.XtraTreeList
{
    public partial class TreeList
    {
        public void UncheckAll() { Nodes.Accept(new TreeListOperationDelegate(n => n.CheckState = CheckState.Unchecked)); }
    }
}
