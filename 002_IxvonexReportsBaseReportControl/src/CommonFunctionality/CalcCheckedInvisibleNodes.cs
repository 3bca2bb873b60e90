/*
 * Gathers one column's values from nodes on a given level whose parent is visible and in a given
 * check state. The node's own visibility and check state are never consulted, so children of a
 * matching parent are collected even if they are hidden or unchecked themselves.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcCheckedInvisibleNodes : TreeListOperation
    {
        string _colName;
        string _colLevelName;
        int _level;
        CheckState _state;
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();
        public CalcCheckedInvisibleNodes(string colName, int level, string colLevelName, CheckState state)
        {
            _colName = colName;
            _level = level;
            _colLevelName = colLevelName;
            _state = state;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Root nodes have no parent and are always skipped.
            if (node.ParentNode != null && node.ParentNode.Visible)
                if (node.ParentNode.CheckState == _state)
                    if (node[_colLevelName].ToString() == _level.ToString())
                        checkedNodes.Add(node[_colName].ToString());
        }
    }
}
