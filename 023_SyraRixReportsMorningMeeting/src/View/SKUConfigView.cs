/*
 * Shows one list of items (product sets or SKUs) in a grid next to a checkable product tree, and
 * keeps both in step with an ISKUConfigController. RefreshData rebuilds the tree, filters the
 * controller's items to the current M3 and list type, and restores the current row. Moving between
 * rows sets the controller's current index and checks that item's products; checking nodes sends
 * the checked ids back. Toolbar buttons run a controller action and then refresh. Subclasses
 * supply the item list and the columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SyraRix.Reports.MorningMeeting.Controller;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.Utils;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// The items (product sets or SKUs) of the chosen M3 and list type beside the product tree;
	/// the checked nodes are the current item's products.
	/// </summary>
	public abstract class SKUConfigView : UserControl, ISKUConfigView
	{
		#region PrivateMembers 

		private readonly FilterView _filterView = new FilterView();
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
		private readonly TreeView _tree = new TreeView { Dock = DockStyle.Right, Width = 300, CheckBoxes = true };
		private readonly FlowLayoutPanel _toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
		/// <summary>
		/// Maps each grid row to the index of its item in Items. For example, if only items 1 and 3
		/// match the filter, this holds [1, 3], and grid row 1 stands for item 3.
		/// </summary>
		private readonly List<int> _rowIndexes = new List<int>();
		/// <summary>
		/// True while the view itself sets the grid or the tree, so the SelectionChanged and
		/// AfterCheck handlers do not write those changes back to the controller.
		/// </summary>
		private bool _isFilling;
		private ISKUConfigController _controller;

		#endregion

		#region Construct/Destruct 

		/// <summary>
		/// The fill-docked grid is added first, so it gets the space that the tree, the toolbar and
		/// the filter leave over.
		/// </summary>
		protected SKUConfigView()
		{
			AddButton("Добавить", () => _controller.AddSkuGroup());
			AddButton("Удалить", () =>
			{
				// The controller's data are reloaded only when DeleteSkuGroup answers 0;
				// RefreshData runs after that either way.
				if (_controller.DeleteSkuGroup() == 0)
				{
					_controller.LoadData(true);
				}
			});
			AddButton("Вверх", () => Move(true));
			AddButton("Вниз", () => Move(false));
			AddButton("Сохранить", () => _controller.SaveData());
			AddButton("Копировать М3...", CopyToStaff);
			Controls.Add(_grid);
			Controls.Add(_tree);
			Controls.Add(_toolbar);
			Controls.Add(_filterView);
			Dock = DockStyle.Fill;

			_grid.SelectionChanged += (sender, e) => OnCurrentRowChanged();
			// A bad cell value raises no exception; it is just dropped.
			_grid.DataError += (sender, e) => e.ThrowException = false;
			_tree.AfterCheck += (sender, e) =>
			{
				// Every single check change sends the whole checked set as a comma-joined id list,
				// and only when there is a current item.
				if (!_isFilling && _controller.IsCurrentSkuGroup())
				{
					_controller.SetSelectedIdList(string.Join(",", CheckedIds(_tree.Nodes)));
				}
			};
		}

		#endregion

		#region ISKUConfigView 

		public IFilterView FilterView
		{
			get { return _filterView; }
		}

		public ISKUConfigController Controller
		{
			set { _controller = value; }
		}

		/// <summary>
		/// Locks the grid, the tree and every toolbar button together.
		/// </summary>
		public bool ReadOnly
		{
			set
			{
				_grid.ReadOnly = value;
				_tree.Enabled = !value;
				foreach (Control button in _toolbar.Controls)
				{
					button.Enabled = !value;
				}
			}
		}

		public DataGridView Grid
		{
			get { return _grid; }
		}

		public TreeView Tree
		{
			get { return _tree; }
		}

		/// <summary>
		/// Shows the items of the chosen M3 and list type in list order and the product tree; the
		/// current item stays the current row.
		/// </summary>
		public void RefreshData()
		{
			// Setting DataSource and CurrentCell below raises SelectionChanged, and the tree
			// checks raise AfterCheck; this flag silences both until the view is filled.
			_isFilling = true;
			_tree.Nodes.Clear();
			var nodes = new Dictionary<int, TreeNode>();
			foreach (var product in _controller.Products)
			{
				nodes[product.Id] = new TreeNode(product.Name) { Tag = product.Id };
			}
			// The nodes are built in a first pass, so a product listed before its parent still
			// finds it. A product with no parent, or whose parent is not in the list, becomes a
			// root node.
			foreach (var product in _controller.Products)
			{
				TreeNode parent;
				var owner = product.ParentId.HasValue && nodes.TryGetValue(product.ParentId.Value, out parent) ? parent.Nodes : _tree.Nodes;
				owner.Add(nodes[product.Id]);
			}
			_tree.ExpandAll();

			var m3 = _controller.FilterController.CurrentM3;
			var listType = _controller.FilterController.CurrentListTypeItem;
			var items = Items;
			var rows = new List<object>();
			_rowIndexes.Clear();
			// When the filter has no M3 or no list type, no item matches and the grid stays empty.
			for (int i = 0; i < items.Count; i++)
			{
				var item = (ISkuGroupModel)items[i];
				if (m3 != null && listType != null && item.M3Id == m3.Id && item.ListType == listType.Id)
				{
					_rowIndexes.Add(i);
					rows.Add(items[i]);
				}
			}
			// The columns are added only once, on the first refresh.
			if (_grid.Columns.Count == 0)
			{
				AddColumns(_grid);
			}
			// This is -1 when the controller's current item is not among the shown rows, and then
			// the current cell is left to the grid.
			var current = _rowIndexes.IndexOf(_controller.CurrentIndex);
			_grid.DataSource = rows;
			if (current >= 0)
			{
				_grid.CurrentCell = _grid.Rows[current].Cells[0];
			}
			_isFilling = false;
			// The flag is cleared first so this call reaches the controller: it writes the shown
			// row back as the current index and checks that item's products.
			OnCurrentRowChanged();
		}

		#endregion

		#region Protected methods 

		/// <summary>
		/// All items of the controller (every M3 and list type) in list order.
		/// </summary>
		protected abstract IList Items { get; }

		/// <summary>
		/// Called only once, when the grid still has no columns.
		/// </summary>
		protected abstract void AddColumns(DataGridView grid);

		protected ISKUConfigController ConfigController
		{
			get { return _controller; }
		}

		#endregion

		#region Private methods 

		private void AddButton(string text, Action action)
		{
			var button = new Button { Text = text, AutoSize = true };
			button.Click += (sender, e) =>
			{
				try
				{
					// Commits a pending cell edit, so the action sees the typed value.
					_grid.EndEdit();
					action();
					RefreshData();
				}
				catch (Exception ex)
				{
					// On an exception the message is shown and RefreshData is skipped.
					XtraMessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			};
			_toolbar.Controls.Add(button);
		}

		private void OnCurrentRowChanged()
		{
			if (_isFilling || _controller == null)
			{
				return;
			}
			var row = _grid.CurrentRow == null ? -1 : _grid.CurrentRow.Index;
			// With no row, or a row outside the map, the current index becomes -1.
			_controller.CurrentIndex = row >= 0 && row < _rowIndexes.Count ? _rowIndexes[row] : -1;
			var idList = _controller.GetCurrentIdList();
			_isFilling = true;
			CheckNodes(_tree.Nodes, idList);
			_isFilling = false;
		}

		private void Move(bool isUp)
		{
			var row = _grid.CurrentRow == null ? -1 : _grid.CurrentRow.Index;
			var other = isUp ? row - 1 : row + 1;
			// Nothing happens when there is no current row, or when the row is the first one (up)
			// or the last one (down).
			if (row < 0 || other < 0 || other >= _rowIndexes.Count)
			{
				return;
			}
			// The lower item index is always passed first, with the direction flag. For example,
			// with rows [1, 3, 4], moving grid row 1 up calls SwapItems(1, 3, true).
			if (isUp)
			{
				_controller.SwapItems(_rowIndexes[other], _rowIndexes[row], true);
			}
			else
			{
				_controller.SwapItems(_rowIndexes[row], _rowIndexes[other], false);
			}
			// The moved item stays the current one.
			_controller.CurrentIndex = _rowIndexes[other];
		}

		/// <summary>
		/// Asks for the M3s to copy the chosen M3's list to (same month).
		/// </summary>
		private void CopyToStaff()
		{
			var filter = _controller.FilterController;
			using (var form = new Form { Text = "Копировать для М3", Width = 300, Height = 300, StartPosition = FormStartPosition.CenterParent })
			{
				var list = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
				// The current M3 is left out of the choices, since it is the source of the copy.
				foreach (var staff in filter.StaffTreeList.Where(s => filter.CurrentM3 == null || s.Id != filter.CurrentM3.Id))
				{
					list.Items.Add(staff);
				}
				var okButton = new Button { Text = "Копировать", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
				form.Controls.Add(list);
				form.Controls.Add(okButton);
				form.AcceptButton = okButton;
				if (form.ShowDialog(this) == DialogResult.OK && list.CheckedItems.Count > 0)
				{
					// Copies only when OK was pressed and at least one M3 is checked; the chosen
					// ids are sent as strings with the filter's date.
					_controller.CopySku(filter.Date, list.CheckedItems.Cast<StaffTreeModel>().Select(s => s.Id.ToString()).ToList());
					_controller.LoadData(true);
				}
			}
		}

		/// <summary>
		/// Visits every node at every depth and unchecks the ones not in the list. Each Tag must
		/// hold an int product id.
		/// </summary>
		private static void CheckNodes(TreeNodeCollection nodes, List<int> idList)
		{
			foreach (TreeNode node in nodes)
			{
				node.Checked = idList.Contains((int)node.Tag);
				CheckNodes(node.Nodes, idList);
			}
		}

		/// <summary>
		/// Goes depth-first and puts a parent before its children: with root 1 checked and its
		/// child 5 checked, it yields 1, then 5.
		/// </summary>
		private static IEnumerable<int> CheckedIds(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.Checked)
				{
					yield return (int)node.Tag;
				}
				foreach (var id in CheckedIds(node.Nodes))
				{
					yield return id;
				}
			}
		}

		#endregion
	}

	/// <summary>
	/// The product sets: name, order and the products of each set.
	/// </summary>
	public class ProductGroupView : SKUConfigView, IProductGroupView
	{
		public ProductGroupView()
		{
			// Fixes the filter to product sets for this view.
			FilterView.ListType = ListTypeEnum.ProductSet;
		}

		protected override IList Items
		{
			get { return ((IProductGroupController)ConfigController).ProductGroups; }
		}

		protected override void AddColumns(DataGridView grid)
		{
			grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SKUGroupName", HeaderText = "Набор", Width = 250 });
			// The order column is read-only; order changes only through the up and down buttons.
			grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SortOrder", HeaderText = "Порядок", ReadOnly = true });
		}
	}

	/// <summary>
	/// The SKU list: each SKU's product, order and whether it counts in packages.
	/// </summary>
	public class SKUListView : SKUConfigView, ISKUListView
	{
		protected override IList Items
		{
			get { return ((ISKUListController)ConfigController).SKUListItems; }
		}

		protected override void AddColumns(DataGridView grid)
		{
			grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SKUGroupName", HeaderText = "СКЮ", Width = 250 });
			grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = "SortOrder", HeaderText = "Порядок", ReadOnly = true });
			grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsInPackage", HeaderText = "В упаковках" });
		}
	}
}
