/*
 * The filter panel holds a month picker and combo boxes for country, M3 and list type. A user's
 * change raises FilterChanged, and a country change first raises CountryChanged as well. Filling a
 * box from code raises neither, because Fill sets _isFilling while it works. The list type box and
 * its label are hidden when there are no list types.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.Utils;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// The filter panel: month, country, M3 and list type (shown only when the screen has list
	/// types). Filling the boxes from code raises no event; a user's change does.
	/// </summary>
	public class FilterView : UserControl, IFilterView
	{
		#region PrivateMembers 

		/// <summary>
		/// Only month and year are shown, but Date still carries a day; FilterController trims it
		/// to the 1st.
		/// </summary>
		private readonly DateTimePicker _dateEdit = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "MM.yyyy", Width = 90 };
		private readonly ComboBox _countryEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
		private readonly ComboBox _m3Edit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
		private readonly ComboBox _listTypeEdit = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 140 };
		private readonly Label _listTypeLabel = new Label { Text = "Тип списка", AutoSize = true, Margin = new Padding(8, 6, 0, 0) };
		/// <summary>
		/// True only while Fill runs, so that selection changes made from code are not reported.
		/// </summary>
		private bool _isFilling;

		#endregion

		#region Construct/Destruct 

		public FilterView()
		{
			var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
			panel.Controls.Add(new Label { Text = "Месяц", AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
			panel.Controls.Add(_dateEdit);
			panel.Controls.Add(new Label { Text = "Страна", AutoSize = true, Margin = new Padding(8, 6, 0, 0) });
			panel.Controls.Add(_countryEdit);
			panel.Controls.Add(new Label { Text = "M3", AutoSize = true, Margin = new Padding(8, 6, 0, 0) });
			panel.Controls.Add(_m3Edit);
			panel.Controls.Add(_listTypeLabel);
			panel.Controls.Add(_listTypeEdit);
			Controls.Add(panel);
			Height = 32;
			Dock = DockStyle.Top;

			_dateEdit.ValueChanged += (sender, e) => OnFilterChanged();
			// CountryChanged fires before FilterChanged. The filter controller refills the M3 box
			// on CountryChanged, silently, so by the time FilterChanged arrives the new country's
			// M3 list is already in place.
			_countryEdit.SelectedIndexChanged += (sender, e) =>
			{
				if (!_isFilling && CountryChanged != null)
				{
					CountryChanged(this, EventArgs.Empty);
				}
				OnFilterChanged();
			};
			_m3Edit.SelectedIndexChanged += (sender, e) => OnFilterChanged();
			_listTypeEdit.SelectedIndexChanged += (sender, e) => OnFilterChanged();
		}

		#endregion

		#region IFilterView 

		public ListTypeEnum ListType { get; set; }

		public DateTime Date
		{
			get { return _dateEdit.Value; }
		}

		public CountryModel SelectedCountry
		{
			// The "as" cast yields null when nothing is selected.
			get { return _countryEdit.SelectedItem as CountryModel; }
		}

		public StaffTreeModel SelectedM3
		{
			get { return _m3Edit.SelectedItem as StaffTreeModel; }
		}

		public ListItemModel SelectedListType
		{
			get { return _listTypeEdit.SelectedItem as ListItemModel; }
		}

		public void SetCountries(List<CountryModel> countries)
		{
			Fill(_countryEdit, countries);
		}

		public void SetStaff(List<StaffTreeModel> staff)
		{
			Fill(_m3Edit, staff);
		}

		public void SetListTypes(List<ListItemModel> listTypes)
		{
			Fill(_listTypeEdit, listTypes);
			// With an empty list both the box and its label are hidden.
			_listTypeEdit.Visible = _listTypeLabel.Visible = listTypes.Count > 0;
		}

		public event EventHandler CountryChanged;
		public event EventHandler FilterChanged;

		#endregion

		#region Private methods 

		private void Fill<T>(ComboBox comboBox, List<T> items)
		{
			_isFilling = true;
			comboBox.Items.Clear();
			foreach (var item in items)
			{
				comboBox.Items.Add(item);
			}
			// The first item is selected, or none when the list is empty, in which case the
			// Selected properties return null.
			comboBox.SelectedIndex = items.Count > 0 ? 0 : -1;
			_isFilling = false;
		}

		private void OnFilterChanged()
		{
			if (!_isFilling && FilterChanged != null)
			{
				FilterChanged(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
