/*
 * Collects one column's values from every visible node whose check state equals the given one, on
 * any level and whether or not it has children.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcCheckedNodesColumnValueAll : TreeListOperation
    {
        string _colName;
        CheckState _state;
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();
        public CalcCheckedNodesColumnValueAll(string colName, CheckState state)
        {
            _colName = colName;
            _state = state;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Hidden nodes are left out whatever their check state.
            if (node.Visible)
                if (node.CheckState == _state)
                    checkedNodes.Add(node[_colName].ToString());
        }
    }
}
