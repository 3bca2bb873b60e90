/*
 * A plan screen made of the filter panel, a toolbar and a grid with one row per employee and one
 * column per plan column. ConstructView rebuilds the columns and tags each with its column model.
 * AssignDataSource binds a DataTable. Each edited cell is sent to the controller as an employee
 * id, a column id and a decimal or null. Refresh, Save and Import go through Run, which turns
 * exceptions into an error box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using SyraRix.Reports.MorningMeeting.Controller;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Utils;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// A plan grid under the filter: one row per employee, one column per plan column with its band
	/// caption above the column name. Edited cells go to the controller; Save writes them.
	/// </summary>
	public class BasePlanView : UserControl, IBasePlanView
	{
		#region PrivateMembers 

		private readonly FilterView _filterView = new FilterView();
		private readonly DataGridView _grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
		private readonly Button _saveButton = new Button { Text = "Сохранить", AutoSize = true };
		private readonly Button _importButton = new Button { Text = "Загрузить из файла", AutoSize = true };
		private List<BindedColumnModel> _columns = new List<BindedColumnModel>();
		/// <summary>
		/// Set through the Controller property and used by every button handler.
		/// </summary>
		private IBasePlanController _controller;

		#endregion

		#region Construct/Destruct 

		public BasePlanView()
		{
			var toolbar = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32 };
			var refreshButton = new Button { Text = "Обновить", AutoSize = true };
			toolbar.Controls.AddRange(new Control[] { refreshButton, _saveButton, _importButton });
			_grid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			// The controls are added in the order grid, toolbar, filter, so docking puts the
			// filter on top, the toolbar below it, and lets the grid fill the rest.
			Controls.Add(_grid);
			Controls.Add(toolbar);
			Controls.Add(_filterView);
			Dock = DockStyle.Fill;

			refreshButton.Click += (sender, e) => Run(() => _controller.LoadData(true));
			_saveButton.Click += (sender, e) => Run(() => _controller.SaveData());
			_importButton.Click += (sender, e) => ImportFile();
			_grid.CellValueChanged += OnCellValueChanged;
			// Bad cell input is dropped silently instead of raising the grid's default error
			// dialog.
			_grid.DataError += (sender, e) => e.ThrowException = false;
		}

		#endregion

		#region IBasePlanView 

		public IFilterView FilterView
		{
			get { return _filterView; }
		}

		public IBasePlanController Controller
		{
			set { _controller = value; }
		}

		public bool ReadOnly
		{
			set
			{
				_grid.ReadOnly = value;
				// In read-only mode Save and Import are disabled, but Refresh still works.
				_saveButton.Enabled = _importButton.Enabled = !value;
			}
		}

		public DataGridView Grid
		{
			get { return _grid; }
		}

		public void ConstructView(List<BindedColumnModel> columns)
		{
			_columns = columns;
			// The data source is detached before the columns are cleared.
			_grid.DataSource = null;
			_grid.Columns.Clear();
			// The frozen staff name column stays in view while scrolling sideways.
			_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = SqlConstants.StaffNameFieldName, DataPropertyName = SqlConstants.StaffNameFieldName, HeaderText = "Сотрудник", ReadOnly = true, Frozen = true, Width = 200 });
			foreach (var column in columns)
			{
				// The band "bandPlans" is shown as "Планы"; any other band name appears as it is,
				// giving headers like "Планы / <column name>".
				var band = column.BandName == "bandPlans" ? "Планы" : column.BandName;
				// The Tag carries the column model that OnCellValueChanged reads.
				_grid.Columns.Add(new DataGridViewTextBoxColumn { Name = column.FieldName, DataPropertyName = column.FieldName, HeaderText = band + " / " + column.Name, Tag = column });
			}
		}

		public void AssignDataSource(DataTable dataSource)
		{
			_grid.DataSource = dataSource;
		}

		#endregion

		#region Private methods 

		private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			// Header cells, with an index of -1, and untagged columns such as the staff name are
			// ignored.
			var column = e.RowIndex < 0 || e.ColumnIndex < 0 ? null : _grid.Columns[e.ColumnIndex].Tag as BindedColumnModel;
			if (column == null || _controller == null)
			{
				return;
			}
			// This relies on the grid being bound to a DataTable, so that each row is a
			// DataRowView.
			var row = ((DataRowView)_grid.Rows[e.RowIndex].DataBoundItem).Row;
			var value = row[column.FieldName];
			// A DBNull cell is sent as null, and any other value is converted to decimal.
			_controller.EditPlan(Convert.ToInt32(row[SqlConstants.StaffIdFieldName]), column.Id, value == DBNull.Value ? (decimal?)null : Convert.ToDecimal(value));
		}

		private void ImportFile()
		{
			using (var dialog = new OpenFileDialog { Filter = "Файл планов (*.csv;*.txt)|*.csv;*.txt" })
			{
				if (dialog.ShowDialog() != DialogResult.OK)
				{
					return;
				}
				Run(() =>
				{
					// Errors from reading the file or importing are caught by Run and shown as an
					// error.
					var invalidPlans = _controller.ImportPlans(PlanFileReader.Read(dialog.FileName));
					if (invalidPlans.Count > 0)
					{
						// Each rejected row is listed as "id: staff / column - error".
						XtraMessageBox.Show("Строки с ошибками не загружены:\r\n" + string.Join("\r\n", invalidPlans.Select(p => string.Format("{0}: {1} / {2} - {3}", p.Id, p.StaffName, p.ColumnName, p.ErrorText))),
						                    "Загрузка планов", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					}
				});
			}
		}

		private static void Run(Action action)
		{
			try
			{
				action();
			}
			catch (Exception ex)
			{
				XtraMessageBox.Show(ex.Message, "Ошибка", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		#endregion
	}

	public class GeneralPlanView : BasePlanView, IGeneralPlanView
	{
	}

	public class NetworksPlanView : BasePlanView, INetworksPlanView
	{
	}

	public class ProductsPlanView : BasePlanView, IProductsPlanView
	{
	}
}
