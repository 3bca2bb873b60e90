using SyraRix.Core.Common.View;
using SyraRix.Reports.MorningMeeting.Controller;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// A list of product sets or SKUs beside the product tree whose checked nodes belong to the
	/// current item.
	/// </summary>
	public interface ISKUConfigView : IView
	{
		IFilterView FilterView { get; }
		ISKUConfigController Controller { set; }
		bool ReadOnly { set; }

		void RefreshData();
	}

	public interface IProductGroupView : ISKUConfigView
	{
	}

	public interface ISKUListView : ISKUConfigView
	{
	}
}
