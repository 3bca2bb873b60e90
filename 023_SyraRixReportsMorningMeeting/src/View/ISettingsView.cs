using System;
using System.Collections;
using System.Collections.Generic;
using SyraRix.Core.Common.View;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// A settings screen: the filter, a toolbar whose buttons the controller adds, a grid of the
	/// settings items with the columns the controller gives and, beside it, reference lists.
	/// </summary>
	public interface ISettingsView : IView
	{
		IFilterView FilterView { get; }
		bool ReadOnly { set; }
		object CurrentItem { get; }

		void AddButton(string text, Action action);
		void ClearView();
		void AddColumn(string propertyName, string caption, bool readOnly = false, string format = null);
		void AddCheckColumn(string propertyName, string caption);
		void AddLookupColumn(string propertyName, string caption, IList items, string valueMember = "Id", string displayMember = "Name", bool readOnly = false, bool canClear = false);
		void AddList(string caption, IEnumerable<string> lines);
		void AssignDataSource(IList items);
	}
}
