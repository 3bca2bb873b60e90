/*
 * Collects, as strings, the key-field values of visible, fully checked leaf nodes, taking the key
 * column name from each node's own tree list.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    public class CalcCheckedNodesIdsOperation : TreeListOperation
    {
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();

        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Visible)
                if (!node.HasChildren && node.CheckState == CheckState.Checked)
                    checkedNodes.Add(node[node.TreeList.KeyFieldName].ToString());
        }
    }
}
