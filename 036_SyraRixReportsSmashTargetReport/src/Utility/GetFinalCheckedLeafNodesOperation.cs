/*
 * The tree calls Execute once for each node it visits. Execute keeps only ticked nodes with no
 * children, converts their id-column value with ConvertEx.ToInt and appends it to SelectedIds.
 */
using System.Collections.Generic;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace SyraRix.Reports.SmashTargetReport.Utility
{
    /// <summary>
    /// Collects the ids of the ticked leaves of a tree.
    /// </summary>
    internal class GetFinalCheckedLeafNodesOperation : TreeListOperation
    {
        private readonly TreeListColumn _columnId;

        public GetFinalCheckedLeafNodesOperation(TreeListColumn columnId)
        {
            _columnId = columnId;
            // The list is never cleared, so each collection of ids needs a new instance.
            SelectedIds = new List<int>();
        }

        public List<int> SelectedIds { get; private set; }

        public override void Execute(TreeListNode node)
        {
            if (node.Checked && !node.HasChildren)
                SelectedIds.Add(Ixvonex.Reports.BaseReportControl.Utility.ConvertEx.ToInt(node.GetValue(_columnId)));
        }
    }
}
