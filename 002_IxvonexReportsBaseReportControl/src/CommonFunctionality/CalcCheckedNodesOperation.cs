/*
 * Collects the visible, fully checked leaf nodes themselves rather than a column value, so callers
 * can read any field from them afterwards. Indeterminate nodes and nodes with children are
 * skipped.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    public class CalcCheckedNodesOperation : TreeListOperation
    {
        public List<TreeListNode> CheckedNodes { get { return checkedNodes; } }
        List<TreeListNode> checkedNodes = new List<TreeListNode>();

        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Visible)
                if (!node.HasChildren && node.CheckState == CheckState.Checked)
                    checkedNodes.Add(node);
        }
    }
}
