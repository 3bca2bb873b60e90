/*
 * Collects the bound data rows of checked tree nodes at one level: the tree list calls Execute
 * once per node during a traversal, matches accumulate in Result, and the caller reads Result
 * afterwards.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace Ixvonex.Reports.BaseReportControl.Utility
{
	public class GetCheckedNodesRowsByLevel : TreeListOperation
	{
		private readonly TreeListColumn _columnLevel;
		private readonly int _level;
		private readonly List<DataRow> _resultSet = new List<DataRow>();
		public List<DataRow> Result { get { return _resultSet; } }

		public GetCheckedNodesRowsByLevel(TreeListColumn columnLevel, int level)
		{
			_columnLevel = columnLevel;
			_level = level;
		}

		#region Overrides of TreeListOperation

		/// <summary>
		/// Executes an operation with a specified node.
		/// </summary>
		/// <param name="node">The node to perform an operation with. </param>
		public override void Execute(TreeListNode node)
		{
			// Unchecked and indeterminate nodes are skipped, as are nodes whose level value
			// differs from _level; a null or DBNull level reads as 0.
			if (_columnLevel == null || node.CheckState != CheckState.Checked || ConvertEx.ToInt(node.GetValue(_columnLevel)) != _level)
				return;
			DataTable temp = node.TreeList.DataSource as DataTable;
			if (temp == null)
				return;
			// The node Id is used as the row index, so nodes are assumed to follow the table's row
			// order.
			DataRow row = temp.Rows[node.Id];
			if (row != null)
				_resultSet.Add(row);
		}

		#endregion
	}
}
