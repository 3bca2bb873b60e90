using System;
using System.Collections.Generic;
using SyraRix.Core.Common.View;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.Utils;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// The filter panel of a screen: month, country, M3 and (for SKU settings) list type.
	/// </summary>
	public interface IFilterView : IView
	{
		ListTypeEnum ListType { get; set; }
		DateTime Date { get; }
		CountryModel SelectedCountry { get; }
		StaffTreeModel SelectedM3 { get; }
		ListItemModel SelectedListType { get; }

		void SetCountries(List<CountryModel> countries);
		void SetStaff(List<StaffTreeModel> staff);
		void SetListTypes(List<ListItemModel> listTypes);

		event EventHandler CountryChanged;
		event EventHandler FilterChanged;
	}
}
