/*
 * Builds a comma-separated list of id column values from checked nodes as the tree list visits
 * each one. Count and SelectedIdList are read after the traversal, and the trailing comma is
 * trimmed only when the list is read.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
	public class GetFinalCheckedNodesOperation : TreeListOperation
	{
		private readonly TreeListColumn _columnId;
		private string _selectedIdList = string.Empty;
		private int _count;
		public int Count { get { return _count; } }
		public string SelectedIdList
		{
			get { return _selectedIdList.TrimEnd(",".ToCharArray()); }
		}
		public bool IsQuotesSeparated { get; set; }
        public bool IsKPItree { get; set; }
		public GetFinalCheckedNodesOperation(TreeListColumn columnId)
		{
			_columnId = columnId;
		}
		#region Overrides of TreeListOperation

		/// <summary>
		/// Executes an operation with a specified node.
		/// </summary>
		/// <param name="node">The node to perform an operation with. </param>
		public override void Execute(TreeListNode node)
		{
            
			// Indeterminate nodes pass this check; only Unchecked ones are skipped.
			if (node.CheckState == CheckState.Unchecked)
				return;
            // Parent nodes are skipped unless IsKPItree is set, so normally only leaves are
            // listed. With quoting, ids 3 and 8 give '3','8'.
            if (IsKPItree ? false : node.HasChildren)
                return;
			if (IsQuotesSeparated)
				_selectedIdList += "'" + node.GetValue(_columnId) + "'" + ",";
			else
				_selectedIdList += node.GetValue(_columnId) + ",";
			_count++;
		}

		#endregion
	}
}
