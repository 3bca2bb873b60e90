/*
 * Collects, as strings, one column's values from visible nodes that are checked or partly checked
 * and sit on a given level, read from a level column. Results build up in CheckedNodes across
 * Execute calls.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    public class CalcCheckedAndIndeterminateNodesColumnValue : TreeListOperation
    {
        string _colName;
        string _colLevelName;
        int? _level;
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();
        public CalcCheckedAndIndeterminateNodesColumnValue(string colName, int? level, string colLevelName)
        {
            _colName = colName;
            _level = level;
            _colLevelName = colLevelName;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Visible)
                if (node.CheckState == CheckState.Checked || node.CheckState == CheckState.Indeterminate)
                    if (_level != null && node[_colLevelName].ToString() == _level.ToString())
                        checkedNodes.Add(node[_colName].ToString());
        }
    }
}
