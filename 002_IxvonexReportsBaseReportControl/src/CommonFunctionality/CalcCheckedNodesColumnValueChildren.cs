/*
 * Collects one column's values from visible nodes that have a given check state and sit on a given
 * level, matched through the level column's string form.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcCheckedNodesColumnValueChildren : TreeListOperation
    {
        string _colName;
        string _colLevelName;
        int _level;
        CheckState _state;
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();
        public CalcCheckedNodesColumnValueChildren(string colName, int level, string colLevelName, CheckState state)
        {
            _colName = colName;
            _level = level;
            _colLevelName = colLevelName;
            _state = state;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            if (node.Visible)
                if (node.CheckState == _state)
                    if (node[_colLevelName].ToString() == _level.ToString())
                        checkedNodes.Add(node[_colName].ToString());
        }
    }
}
