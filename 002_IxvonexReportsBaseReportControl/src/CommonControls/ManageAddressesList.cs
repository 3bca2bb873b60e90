using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Ixvonex.Reports.BaseReportControl.CommonControls.Addresses.DataAccess;
using Ixvonex.Reports.BaseReportControl.CommonControls.AddressesFilters;

namespace Ixvonex.Reports.BaseReportControl.CommonControls
{
	/// <summary>
	/// A control whose WorkingArea panel holds the controls placed on it at design time (a page's
	/// own addresses grid), under a filter that finds outlets: cities, then their staff or routes,
	/// or a research filter. The found outlets are previewed and the chosen ones handed to the page
	/// by OutletsChosen.
	/// </summary>
	[Designer(typeof(AddressesListDesigner))]
	public class ManageAddressesList : XtraUserControl
	{
		private readonly Panel workingArea;
		internal CheckedListBox listCities;
		internal CheckedListBox listStaff;
		internal CheckedListBox listRoutes;
		internal ComboBox comboResearch;
		private GridControl gridPreview;
		internal GridView viewPreview;
		private DataTable staff;
		private bool loaded;

		public ManageAddressesList()
		{
			workingArea = new Panel { Dock = DockStyle.Fill, Name = "WorkingArea" };
			Controls.Add(workingArea);
			Controls.Add(CreateFilterPanel());
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Panel WorkingArea
		{
			get { return workingArea; }
		}

		/// <summary> Channel id of the outlets looked for; 0 for all channels </summary>
		[DefaultValue(0)]
		public int Channel { get; set; }

		/// <summary> Raised before outlets are looked for, so the page can add its own parameters </summary>
		public event FilterPreviewChangingHandler FilterPreviewChanging;

		/// <summary> Raised with the codes of the outlets the user chose to add </summary>
		public event EventHandler<OutletsChosenArgs> OutletsChosen;

		/// <summary> The outlets found by the last preview </summary>
		internal DataTable Preview
		{
			get { return gridPreview.DataSource as DataTable; }
		}

		/// <summary> Loads the cities and the research filters of the Channel </summary>
		public void LoadFilters()
		{
			loaded = true;
			listCities.Items.Clear();
			listStaff.Items.Clear();
			listRoutes.Items.Clear();
			gridPreview.DataSource = null;
			DataTable territory = DataProvider.GetTerritoryData();
			if (territory != null)
			{
				foreach (DataRow city in territory.Select("ParentID IS NOT NULL", "Name"))
				{
					DataRow region = territory.Select("ID = " + city["ParentID"]).FirstOrDefault();
					listCities.Items.Add(new Item(city["ID"], region == null ? Convert.ToString(city["Name"]) : city["Name"] + " (" + region["Name"] + ")"));
				}
			}
			DataTable research = DataProvider.GetThomasResearchFilters(false, Channel);
			comboResearch.Items.Clear();
			if (research != null)
			{
				foreach (DataRow filter in research.Rows)
				{
					comboResearch.Items.Add(new Item(filter["TomasResearchFilter_ID"], Convert.ToString(filter["FilterName"])));
				}
			}
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (!loaded && !DesignMode)
			{
				LoadFilters();
			}
		}

		/// <summary> The staff and routes of the checked cities </summary>
		private void LoadStaff(IEnumerable<object> cities)
		{
			listStaff.Items.Clear();
			listRoutes.Items.Clear();
			string ids = string.Join(",", cities.Select(Convert.ToString).ToArray());
			staff = ids.Length == 0 ? null : DataProvider.GetTerritoryStaff(ids, Channel == 0 ? null : (object)Channel);
			if (staff == null)
			{
				return;
			}
			foreach (DataRow row in staff.Rows)
			{
				if (!listStaff.Items.Cast<Item>().Any(i => Equals(i.Id, row["Staff_id"])))
				{
					listStaff.Items.Add(new Item(row["Staff_id"], Convert.ToString(row["StaffName"])));
				}
				listRoutes.Items.Add(new Item(row["Route_id"], row["RouteName"] + " (" + row["StaffName"] + ")"));
			}
		}

		/// <summary> Checking a staff member checks his routes </summary>
		private void StaffChecked(Item member, bool check)
		{
			var routes = new HashSet<string>(staff.Select("Staff_id = " + member.Id).Select(r => Convert.ToString(r["Route_id"])));
			for (int i = 0; i < listRoutes.Items.Count; i++)
			{
				if (routes.Contains(Convert.ToString(((Item)listRoutes.Items[i]).Id)))
				{
					listRoutes.SetItemChecked(i, check);
				}
			}
		}

		private FilterPreviewChangingArgs RaiseFilterPreviewChanging()
		{
			var args = new FilterPreviewChangingArgs();
			if (FilterPreviewChanging != null)
			{
				FilterPreviewChanging(args);
			}
			return args;
		}

		/// <summary> Shows the active outlets of the checked routes </summary>
		internal void PreviewRoutes()
		{
			string routes = string.Join(",", listRoutes.CheckedItems.Cast<Item>().Select(i => Convert.ToString(i.Id)).ToArray());
			if (routes.Length == 0)
			{
				XtraMessageBox.Show("Отметьте сотрудников или маршруты.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			gridPreview.DataSource = DataProvider.GetTerritoryOutlets(routes, Channel, RaiseFilterPreviewChanging());
		}

		/// <summary> Shows the outlets of the chosen research filter </summary>
		internal void PreviewResearch()
		{
			var filter = comboResearch.SelectedItem as Item;
			if (filter == null)
			{
				XtraMessageBox.Show("Выберите фильтр исследования.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			gridPreview.DataSource = DataProvider.GetThomasResearchOutlets(Convert.ToInt64(filter.Id), Channel, RaiseFilterPreviewChanging());
		}

		/// <summary> Hands the selected previewed outlets (or all of them) to the page </summary>
		internal void ChooseOutlets(bool all)
		{
			if (Preview == null)
			{
				return;
			}
			IEnumerable<DataRow> rows = all
				? Preview.Rows.Cast<DataRow>()
				: viewPreview.GetSelectedRows().Select(h => viewPreview.GetDataRow(h)).Where(r => r != null);
			string ids = string.Join(",", rows.Select(r => Convert.ToString(r["OL_ID"])).Distinct().ToArray());
			if (ids.Length > 0 && OutletsChosen != null)
			{
				OutletsChosen(this, new OutletsChosenArgs(ids));
			}
		}

		private static List<object> CheckedIds(CheckedListBox list, ItemCheckEventArgs e)
		{
			var ids = new List<object>();
			for (int i = 0; i < list.Items.Count; i++)
			{
				if (i == e.Index ? e.NewValue == CheckState.Checked : list.GetItemChecked(i))
				{
					ids.Add(((Item)list.Items[i]).Id);
				}
			}
			return ids;
		}

		private Control CreateFilterPanel()
		{
			listCities = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			listCities.ItemCheck += (s, e) => LoadStaff(CheckedIds(listCities, e));
			listStaff = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			listStaff.ItemCheck += (s, e) => StaffChecked((Item)listStaff.Items[e.Index], e.NewValue == CheckState.Checked);
			listRoutes = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };
			comboResearch = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };

			var buttonRoutes = new SimpleButton { Text = "Показать ТТ маршрутов", Width = 170 };
			buttonRoutes.Click += (s, e) => PreviewRoutes();
			var buttonResearch = new SimpleButton { Text = "Показать ТТ фильтра", Dock = DockStyle.Top };
			buttonResearch.Click += (s, e) => PreviewResearch();
			var buttonSelected = new SimpleButton { Text = "Добавить выделенные ТТ", Width = 170 };
			buttonSelected.Click += (s, e) => ChooseOutlets(false);
			var buttonAll = new SimpleButton { Text = "Добавить все ТТ", Width = 130 };
			buttonAll.Click += (s, e) => ChooseOutlets(true);

			var research = new Panel { Dock = DockStyle.Fill };
			research.Controls.Add(buttonResearch);
			research.Controls.Add(comboResearch);

			var lists = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 2 };
			for (int i = 0; i < 4; i++)
			{
				lists.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25));
			}
			lists.RowStyles.Add(new RowStyle(SizeType.Absolute, 18));
			lists.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
			lists.Controls.Add(new Label { Text = "Города:", AutoSize = true }, 0, 0);
			lists.Controls.Add(new Label { Text = "Сотрудники:", AutoSize = true }, 1, 0);
			lists.Controls.Add(new Label { Text = "Маршруты:", AutoSize = true }, 2, 0);
			lists.Controls.Add(new Label { Text = "Фильтр исследования:", AutoSize = true }, 3, 0);
			lists.Controls.Add(listCities, 0, 1);
			lists.Controls.Add(listStaff, 1, 1);
			lists.Controls.Add(listRoutes, 2, 1);
			lists.Controls.Add(research, 3, 1);

			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
			buttons.Controls.AddRange(new Control[] { buttonRoutes, buttonSelected, buttonAll });

			gridPreview = new GridControl { Dock = DockStyle.Right, Width = 420 };
			viewPreview = new GridView(gridPreview);
			viewPreview.OptionsBehavior.Editable = false;
			viewPreview.OptionsSelection.MultiSelect = true;
			gridPreview.MainView = viewPreview;

			var filter = new Panel { Dock = DockStyle.Top, Height = 110 };
			filter.Controls.Add(lists);
			filter.Controls.Add(gridPreview);
			filter.Controls.Add(buttons);
			return filter;
		}

		/// <summary> A list item: an id shown by its caption </summary>
		private class Item
		{
			public Item(object id, string text)
			{
				Id = id;
				Text = text;
			}

			public object Id { get; private set; }

			public string Text { get; private set; }

			public override string ToString()
			{
				return Text;
			}
		}
	}

	/// <summary> Event arguments of ManageAddressesList.OutletsChosen </summary>
	public class OutletsChosenArgs : EventArgs
	{
		public OutletsChosenArgs(string outletIds)
		{
			OutletIds = outletIds;
		}

		/// <summary> Comma-separated codes (OL_ID) of the chosen outlets </summary>
		public string OutletIds { get; private set; }
	}
}
