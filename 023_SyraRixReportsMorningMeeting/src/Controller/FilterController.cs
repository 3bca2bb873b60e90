/*
 * Feeds a screen's filter panel and exposes the chosen month, country, M3 and list type. Loading
 * is lazy: the first read of any property fills the countries, list types and staff. Only after
 * that are the view's filter changes passed on through FilterChanged, so the boxes being filled at
 * start-up do not trigger the owning controller. A country change refills the staff list and the
 * M3 box.
 */
using System;
using System.Collections.Generic;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Fills a screen's filter panel (countries, the country's staff, list types) on first use and
	/// tells the screen's controller when the user changes the filter.
	/// </summary>
	public class FilterController
	{
		#region PrivateMembers 

		private readonly IFilterView _filterView;
		private bool _isLoaded;
		/// <summary>
		/// The staff of the current country. It stays empty until a country is chosen and loaded.
		/// </summary>
		private List<StaffTreeModel> _staffTreeList = new List<StaffTreeModel>();

		#endregion

		#region Construct/Destruct 

		public FilterController(IFilterView filterView)
		{
			_filterView = filterView;
			_filterView.CountryChanged += (sender, e) => LoadStaff();
			_filterView.FilterChanged += (sender, e) =>
			{
				// Before the first load, changes in the view are dropped rather than forwarded.
				if (_isLoaded && FilterChanged != null)
				{
					FilterChanged(this, EventArgs.Empty);
				}
			};
		}

		#endregion

		#region Properties 

		public event EventHandler FilterChanged;

		/// <summary>
		/// The first day of the chosen month.
		/// </summary>
		public DateTime Date
		{
			get
			{
				EnsureLoaded();
				// Drops the day, so any day in March gives the 1st of March.
				return new DateTime(_filterView.Date.Year, _filterView.Date.Month, 1);
			}
		}

		public CountryModel CurrentCountry
		{
			get
			{
				EnsureLoaded();
				return _filterView.SelectedCountry;
			}
		}

		public StaffTreeModel CurrentM3
		{
			get
			{
				EnsureLoaded();
				return _filterView.SelectedM3;
			}
		}

		public ListItemModel CurrentListTypeItem
		{
			get
			{
				EnsureLoaded();
				return _filterView.SelectedListType;
			}
		}

		public List<StaffTreeModel> StaffTreeList
		{
			get
			{
				EnsureLoaded();
				return _staffTreeList;
			}
		}

		#endregion

		#region Private methods 

		private void EnsureLoaded()
		{
			if (_isLoaded)
			{
				return;
			}
			// The flag is set before filling so that LoadStaff below passes its guard. It also
			// means a property read during the fill does not start a second load.
			_isLoaded = true;
			_filterView.SetCountries(DataProvider.GetCountryList());
			_filterView.SetListTypes(DataProvider.GetListTypes(_filterView.ListType));
			LoadStaff();
		}

		private void LoadStaff()
		{
			// Before loading, or with no country selected, the previous staff list is kept as it
			// is.
			if (!_isLoaded || _filterView.SelectedCountry == null)
			{
				return;
			}
			_staffTreeList = DataProvider.GetStaffTreeList(_filterView.SelectedCountry.Id);
			_filterView.SetStaff(_staffTreeList);
		}

		#endregion
	}
}
