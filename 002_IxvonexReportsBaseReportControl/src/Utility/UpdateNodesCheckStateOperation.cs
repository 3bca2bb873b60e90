using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
	public class UpdateNodesCheckStateOperation : TreeListOperation
	{
		private readonly TreeListColumn _columnChecked;
		public UpdateNodesCheckStateOperation(TreeListColumn columnChecked)
		{
			_columnChecked = columnChecked;
		}
		#region Overrides of TreeListOperation
		/// <summary>
		/// Executes an operation with a specified node.
		/// </summary>
		/// <param name="node">The node to perform an operation with. </param>
		public override void Execute(TreeListNode node)
		{
			// Loads the check state from a data column; null or DBNull leaves the node unchecked.
			node.Checked = ConvertEx.ToBool(node.GetValue(_columnChecked));
		}

		#endregion
	}

	public class UpdateTableNodesCheckStateOperation : TreeListOperation
	{
		private readonly TreeListColumn _columnChecked;
		public UpdateTableNodesCheckStateOperation(TreeListColumn columnChecked)
		{
			_columnChecked = columnChecked;
		}

		#region Overrides of TreeListOperation

		/// <summary>
		/// Executes an operation with a specified node.
		/// </summary>
		/// <param name="node">The node to perform an operation with. </param>
		public override void Execute(TreeListNode node)
		{
			// Writes the node's current check state back into the data column, the reverse of the
			// operation above.
			node.SetValue(_columnChecked, node.Checked);
		}

		#endregion
	}

	public class SetNodesCheckStateOperation : TreeListOperation
	{
		#region Overrides of TreeListOperation

		/// <summary>
		/// Executes an operation with a specified node.
		/// </summary>
		/// <param name="node">The node to perform an operation with. </param>
		public override void Execute(TreeListNode node)
		{
			node.Checked = true;
		}

		#endregion
	}

	public class ExpandNodesOperation : TreeListOperation
	{
		#region Overrides of TreeListOperation

		/// <summary>
		/// Executes an operation with a specified node.
		/// </summary>
		/// <param name="node">The node to perform an operation with. </param>
		public override void Execute(TreeListNode node)
		{
			if (!node.Checked) return;
			// Expands each unchecked ancestor, stopping at the first checked one, so that checked
			// nodes become visible.
			for (TreeListNode n = node.ParentNode; n != null && !n.Checked; n = n.ParentNode)
				n.Expanded = true;
		}

		#endregion
	}
}
