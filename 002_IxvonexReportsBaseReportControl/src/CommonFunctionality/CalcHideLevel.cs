/*
 * Hides every node the operation visits whose level column, in string form, matches a given level.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcHideLevel : TreeListOperation
    {
        string _colLevelName;
        int? _level;
        public List<string> CheckedNodes { get { return checkedNodes; } }
        List<string> checkedNodes = new List<string>();
        public CalcHideLevel(string colLevelName, int level)
        {
            _level = level;
            _colLevelName = colLevelName;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Visibility is only ever cleared here. Nodes on other levels keep whatever visibility
            // they had, so level 2 hides nodes whose level cell reads "2".
            if (node[_colLevelName].ToString() == _level.ToString())
                node.Visible = false;
        }
    }
}
