/*
 * Builds the screen of the on-invoice discounts report and runs it against DataProvider.
 * LoadSettings fills the territory, distributor and staffing trees and the actions of the period;
 * after that, changing a date reloads the actions and limit periods, and changing the end date
 * also reloads the staffing tree as of that date. RunReport reads the checks of the trees, the
 * action list and the flags into a ReportInfo through CollectSettings, checks it with
 * CheckSettings, and only then binds the main report data and switches to its tab. The trees share
 * one shape: their tables carry the id, the parent id and the name in the first three columns, and
 * every node keeps its row in Tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SyraRix.Reports.OnInvoice.DataProviders;

namespace SyraRix.Reports.OnInvoice
{
	/// <summary>
	/// The report's screen: the period, the territory, distributor and staffing trees, the actions of the period with
	/// their limit periods, the detail flags, and the main report for the choice.
	/// </summary>
	public class OnInvoiceControl : UserControl
	{
		public readonly DateTimePicker dateFrom = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
		public readonly DateTimePicker dateTo = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
		public readonly TreeView territoryTree = NewTree();
		public readonly TreeView distributorsTree = NewTree();
		public readonly TreeView staffTree = NewTree();
		public readonly CheckedListBox actionsList = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
		public readonly CheckBox byOrders = new CheckBox { Text = "По накладным", AutoSize = true };
		public readonly CheckBox bySKUs = new CheckBox { Text = "По SKU", AutoSize = true };
		public readonly CheckBox byActionSKUs = new CheckBox { Text = "По акционным SKU", AutoSize = true };
		public readonly DataGridView limitsGrid = NewGrid();
		public readonly DataGridView reportGrid = NewGrid();
		private readonly TabControl resultTabs = new TabControl { Dock = DockStyle.Fill };
		/// <summary>
		/// Level of the distributor nodes, returned by GetDistributorsTree in LoadSettings;
		/// CollectSettings takes only checked distributor nodes of this level.
		/// </summary>
		private int _distrLevel;

		public OnInvoiceControl()
		{
			// Defaults to the first through the last day of the current month, since adding a
			// month to the first and stepping back one day always lands on the month's last day.
			var monthStart = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
			dateFrom.Value = monthStart;
			dateTo.Value = monthStart.AddMonths(1).AddDays(-1);

			var trees = new TabControl { Dock = DockStyle.Fill };
			AddPage(trees, "Территории", territoryTree);
			AddPage(trees, "Дистрибьюторы", distributorsTree);
			AddPage(trees, "Персонал", staffTree);

			var run = new Button { Text = "Сформировать", AutoSize = true };
			run.Click += (s, e) => RunReport();
			var period = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
			period.Controls.AddRange(new Control[] { new Label { Text = "Период с", AutoSize = true }, dateFrom, new Label { Text = "по", AutoSize = true }, dateTo });
			var flags = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.TopDown };
			flags.Controls.AddRange(new Control[] { byOrders, bySKUs, byActionSKUs, run });
			var actions = new GroupBox { Text = "Акции периода", Dock = DockStyle.Bottom, Height = 130 };
			actions.Controls.Add(actionsList);

			var settings = new Panel { Dock = DockStyle.Left, Width = 340 };
			// Docking runs from the last control added: the period docks to the top, the flags to
			// the bottom, the actions above the flags, and the trees fill the rest.
			settings.Controls.AddRange(new Control[] { trees, actions, flags, period });
			AddPage(resultTabs, "Периоды лимитов", limitsGrid);
			AddPage(resultTabs, "Отчет", reportGrid);
			// The Fill tabs are added before the Left settings panel, so the panel takes its width
			// first.
			Controls.Add(resultTabs);
			Controls.Add(settings);

			// The handlers are attached after the default dates are set, so construction reads no
			// data and LoadSettings does the first load.
			dateFrom.ValueChanged += (s, e) => LoadActions();
			dateTo.ValueChanged += (s, e) => { LoadActions(); FillTree(staffTree, DataProvider.GetStaffingTree(dateTo.Value.Date)); };
		}

		/// <summary>Loads the trees and the actions of the period.</summary>
		public void LoadSettings()
		{
			// CollectSettings takes only level-4 checked nodes from this tree.
			FillTree(territoryTree, DataProvider.GetTerritoryTree(1, 4));
			FillTree(distributorsTree, DataProvider.GetDistributorsTree(out _distrLevel));
			FillTree(staffTree, DataProvider.GetStaffingTree(dateTo.Value.Date));
			LoadActions();
		}

		/// <summary>The actions running in the period, and their limit periods.</summary>
		public void LoadActions()
		{
			DateTime from = dateFrom.Value.Date, to = dateTo.Value.Date;
			// Clearing drops any checked actions, so a date change needs the actions to be chosen
			// again.
			actionsList.Items.Clear();
			foreach (DataRow row in DataProvider.GetActions(from, to).Rows)
				actionsList.Items.Add(new ActionItem { Id = Convert.ToInt32(row["Action_ID"]), Name = Convert.ToString(row["ActionName"]) });
			limitsGrid.DataSource = DataProvider.GetLimitPeriods(from, to);
		}

		/// <summary>The settings as chosen: checked staff, checked actions, checked cities and distributors.</summary>
		public ReportInfo CollectSettings()
		{
			var info = new ReportInfo
			{
				DateFrom = dateFrom.Value.Date,
				DateTo = dateTo.Value.Date,
				DetalisationByOrders = byOrders.Checked,
				DetalisationBySKUs = bySKUs.Checked,
				DetalisationByActionSKUs = byActionSKUs.Checked
			};
			// A null level takes checked staff nodes of every level.
			info.StaffingsIds.AddRange(CheckedIds(staffTree, null));
			info.ActionIds.AddRange(actionsList.CheckedItems.Cast<ActionItem>().Select(a => a.Id));
			// Territory and distributor ids both go into PosIds, each filtered by its own level.
			info.PosIds.AddRange(CheckedIds(territoryTree, 4));
			info.PosIds.AddRange(CheckedIds(distributorsTree, _distrLevel));
			return info;
		}

		/// <summary>What is wrong with the settings, or null when the report can be loaded.</summary>
		public static string CheckSettings(ReportInfo info)
		{
			// The first failing check wins; PosIds is not checked, so a report with no territory
			// or distributor checked passes.
			if (info.DateFrom > info.DateTo)
				return "Дата начала периода позже даты окончания";
			if (info.ActionIds.Count == 0)
				return "Выберите хотя бы одну акцию";
			if (info.StaffingsIds.Count == 0)
				return "Выберите персонал";
			return null;
		}

		public DataTable LoadReport(ReportInfo info)
		{
			DataTable data = DataProvider.GetMainReportData(info);
			reportGrid.DataSource = data;
			// Index 1 is the report page, the second page added in the constructor.
			resultTabs.SelectedIndex = 1;
			return data;
		}

		private void RunReport()
		{
			ReportInfo info = CollectSettings();
			string error = CheckSettings(info);
			if (error != null)
				MessageBox.Show(this, error, "Отчет по скидкам в накладных", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			else
				LoadReport(info);
		}

		#region Trees

		private static TreeView NewTree()
		{
			var tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true };
			// Checking a node checks its whole branch.
			tree.AfterCheck += (s, e) =>
			{
				// Setting a child's Checked raises AfterCheck for that child, so the change
				// spreads down the whole branch; the comparison skips children already in the same
				// state, and parents are never updated from their children.
				foreach (TreeNode child in e.Node.Nodes)
					if (child.Checked != e.Node.Checked)
						child.Checked = e.Node.Checked;
			};
			return tree;
		}

		/// <summary>Shows a tree table whose first three columns are the id, the parent id and the name.</summary>
		private static void FillTree(TreeView tree, DataTable table)
		{
			// Painting is suspended while the tree is rebuilt and resumes at EndUpdate.
			tree.BeginUpdate();
			tree.Nodes.Clear();
			// All nodes are created before any is attached, so a child row may come before its
			// parent in the table; a row whose parent id is null or not found becomes a root.
			var nodes = new Dictionary<object, TreeNode>();
			foreach (DataRow row in table.Rows)
				nodes[row[0]] = new TreeNode(Convert.ToString(row[2])) { Tag = row };
			foreach (DataRow row in table.Rows)
			{
				TreeNode parent;
				if (row[1] != DBNull.Value && nodes.TryGetValue(row[1], out parent))
					parent.Nodes.Add(nodes[row[0]]);
				else
					tree.Nodes.Add(nodes[row[0]]);
			}
			tree.ExpandAll();
			tree.EndUpdate();
		}

		/// <summary>Ids of the checked nodes of the level (of every level when null).</summary>
		private static IEnumerable<int> CheckedIds(TreeView tree, int? level)
		{
			// Walks every node depth-first, descending into unchecked nodes as well, and yields
			// lazily when the caller enumerates. For example, at level 4 a checked level-3 node is
			// not yielded itself, but its level-4 children, checked through AfterCheck, are.
			var stack = new Stack<TreeNode>(tree.Nodes.Cast<TreeNode>());
			while (stack.Count > 0)
			{
				TreeNode node = stack.Pop();
				foreach (TreeNode child in node.Nodes)
					stack.Push(child);
				var row = (DataRow)node.Tag;
				// Every tree table needs a Level column, even when level is null, because the cast
				// reads the row for every node.
				if (node.Checked && (level == null || Convert.ToInt32(row["Level"]) == level))
					yield return Convert.ToInt32(row[0]);
			}
		}

		#endregion

		private static DataGridView NewGrid()
		{
			return new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells };
		}

		private static void AddPage(TabControl tabs, string text, Control content)
		{
			var page = new TabPage(text);
			page.Controls.Add(content);
			tabs.TabPages.Add(page);
		}

		/// <summary>
		/// ToString supplies the text shown in the checked list, and CollectSettings casts the
		/// checked items back to read Id.
		/// </summary>
		private class ActionItem
		{
			public int Id;
			public string Name;
			public override string ToString() { return Name; }
		}
	}
}
