/*
 * Applies a check state to visible nodes whose key-field value appears in a given list of strings,
 * and unchecks every other node it visits.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Nodes.Operations;
using System.Windows.Forms;

namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    internal class CalcCheckNodeFromList : TreeListOperation
    {
        CheckState _state;
        List<string> _values;
        public CalcCheckNodeFromList(List<string> values, CheckState state)
        {
            _state = state;
            _values = values;
        }
        public override void Execute(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            // Hidden nodes are unchecked even when listed. Keys are compared by their ToString
            // form, so the list must hold strings in that form.
            if (node.Visible && _values.Contains(node[node.TreeList.KeyFieldName].ToString()))
                node.CheckState = _state;
            else
                node.CheckState = CheckState.Unchecked;
        }
    }
}
