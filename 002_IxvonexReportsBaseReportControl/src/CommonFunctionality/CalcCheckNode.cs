/*
 * Sets every visible node the operation visits to the check state given at construction, while
 * hidden nodes keep their current state.
 */
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcCheckNode : TreeListOperation
    {
        CheckState _state;
        public CalcCheckNode(CheckState state)
        {
            _state = state;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if(node.Visible)
                node.CheckState = _state;
        }
    }
}
