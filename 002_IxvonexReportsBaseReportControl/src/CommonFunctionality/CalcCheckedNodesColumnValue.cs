/*
 * Collects one column's values, as strings, from visible, fully checked leaf nodes on a given
 * level. The list behind CheckedNodes grows with each Execute call.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcCheckedNodesColumnValue : TreeListOperation
    {
        string _colName;
        string _colLevelName;
        int? _level;
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();
        public CalcCheckedNodesColumnValue(string colName, int? level, string colLevelName)
        {
            _colName = colName;
            _level = level;
            _colLevelName = colLevelName;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Visible)
                if (!node.HasChildren && node.CheckState == CheckState.Checked)
                    if (_level != null && node[_colLevelName].ToString() == _level.ToString())
                        checkedNodes.Add(node[_colName].ToString());
        }
    }
}
