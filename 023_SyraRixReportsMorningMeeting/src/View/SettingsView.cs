using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// A settings grid under the filter and the toolbar; reference lists, when there are any, on
	/// the right. The first toolbar button (refresh) stays enabled on a read-only screen.
	/// </summary>
	public class SettingsView : UserControl, ISettingsView
	{
		#region PrivateMembers 

		private readonly FilterView _filterView = new FilterView();
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, MultiSelect = false };
		private readonly FlowLayoutPanel _toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
		private readonly FlowLayoutPanel _lists = new FlowLayoutPanel { Dock = DockStyle.Right, Width = 250, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true, Visible = false };
		private readonly HashSet<string> _clearableColumns = new HashSet<string>();

		#endregion

		#region Construct/Destruct 

		public SettingsView()
		{
			Controls.Add(_grid);
			Controls.Add(_lists);
			Controls.Add(_toolbar);
			Controls.Add(_filterView);
			Dock = DockStyle.Fill;
			_grid.DataError += (sender, e) => e.ThrowException = false;
			// Delete or Backspace empties a lookup cell that may be left empty.
			_grid.KeyDown += (sender, e) =>
			{
				var cell = _grid.CurrentCell;
				if ((e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back) && cell != null && !cell.ReadOnly && _clearableColumns.Contains(cell.OwningColumn.Name))
				{
					cell.Value = null;
				}
			};
		}

		#endregion

		#region ISettingsView 

		public IFilterView FilterView
		{
			get { return _filterView; }
		}

		public bool ReadOnly
		{
			set
			{
				_grid.ReadOnly = value;
				foreach (var button in _toolbar.Controls.Cast<Control>().Skip(1))
				{
					button.Enabled = !value;
				}
			}
		}

		public DataGridView Grid
		{
			get { return _grid; }
		}

		/// <summary>
		/// The item of the row chosen by its header, else of the current row (Mono's header click
		/// selects a row without making it current).
		/// </summary>
		public object CurrentItem
		{
			get
			{
				var row = _grid.SelectedRows.Count > 0 ? _grid.SelectedRows[0] : _grid.CurrentRow;
				return row == null ? null : row.DataBoundItem;
			}
		}

		public void AddButton(string text, Action action)
		{
			var button = new Button { Text = text, AutoSize = true };
			button.Click += (sender, e) =>
			{
				try
				{
					_grid.EndEdit();
					action();
				}
				catch (Exception ex)
				{
					XtraMessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			};
			_toolbar.Controls.Add(button);
		}

		public void ClearView()
		{
			_grid.DataSource = null;
			_grid.Columns.Clear();
			_lists.Controls.Clear();
			_lists.Visible = false;
		}

		public void AddColumn(string propertyName, string caption, bool readOnly = false, string format = null)
		{
			var column = new DataGridViewTextBoxColumn { Name = propertyName, DataPropertyName = propertyName, HeaderText = caption, ReadOnly = readOnly };
			column.DefaultCellStyle.Format = format;
			_grid.Columns.Add(column);
		}

		public void AddCheckColumn(string propertyName, string caption)
		{
			_grid.Columns.Add(new DataGridViewCheckBoxColumn { Name = propertyName, DataPropertyName = propertyName, HeaderText = caption });
		}

		public void AddLookupColumn(string propertyName, string caption, IList items, string valueMember = "Id", string displayMember = "Name", bool readOnly = false, bool canClear = false)
		{
			if (canClear)
			{
				_clearableColumns.Add(propertyName);
			}
			_grid.Columns.Add(new DataGridViewComboBoxColumn { CellTemplate = new LookupCell(), Name = propertyName, DataPropertyName = propertyName, HeaderText = caption, DataSource = items, ValueMember = valueMember, DisplayMember = displayMember, ReadOnly = readOnly, Width = 200 });
		}

		public void AddList(string caption, IEnumerable<string> lines)
		{
			var list = new ListBox { Width = 230, Height = 62 };
			list.Items.AddRange(lines.Cast<object>().ToArray());
			_lists.Controls.Add(new Label { Text = caption, AutoSize = true });
			_lists.Controls.Add(list);
			_lists.Visible = true;
		}

		public void AssignDataSource(IList items)
		{
			// A new binding source each time: a list bound again would keep its old position.
			_grid.DataSource = new BindingSource { DataSource = items };
		}

		#endregion

		#region Private methods 

		/// <summary>
		/// The toMember of the lookup item whose fromMember is from, or null.
		/// </summary>
		private static object Translate(IList items, string fromMember, object from, string toMember)
		{
			var item = items == null || from == null ? null : items.Cast<object>().FirstOrDefault(i => Equals(Member(i, fromMember), from));
			return item == null ? null : Member(item, toMember);
		}

		private static object Member(object item, string name)
		{
			return item.GetType().GetProperty(name).GetValue(item, null);
		}

		#endregion

		/// <summary>
		/// A lookup cell that shows the name of its value and stores the value of the name chosen in
		/// it (Mono's cell would show the value and try to store the name); its list opens on the
		/// cell's name, not on the first item, which Mono would store when nothing is chosen.
		/// </summary>
		private class LookupCell : DataGridViewComboBoxCell
		{
			public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
			{
				base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
				var comboBox = (ComboBox)DataGridView.EditingControl;
				// Set twice: for an empty cell Mono's list first moves back to its first item.
				var index = comboBox.FindStringExact(initialFormattedValue as string);
				comboBox.SelectedIndex = index;
				comboBox.SelectedIndex = index;
			}

			protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
			{
				return Translate((IList)DataSource, ValueMember, value, DisplayMember)
				       ?? base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
			}

			public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
			{
				return Translate((IList)DataSource, DisplayMember, formattedValue, ValueMember)
				       ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
			}
		}
	}
}
