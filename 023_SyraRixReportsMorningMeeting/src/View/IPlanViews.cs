using System.Collections.Generic;
using System.Data;
using SyraRix.Core.Common.View;
using SyraRix.Reports.MorningMeeting.Controller;
using SyraRix.Reports.MorningMeeting.Model;

namespace SyraRix.Reports.MorningMeeting.View
{
	/// <summary>
	/// A plan grid: columns (under their bands) from the plan meta, rows from the plan data.
	/// </summary>
	public interface IBasePlanView : IView
	{
		IFilterView FilterView { get; }
		IBasePlanController Controller { set; }
		bool ReadOnly { set; }

		void ConstructView(List<BindedColumnModel> columns);
		void AssignDataSource(DataTable dataSource);
	}

	public interface IGeneralPlanView : IBasePlanView
	{
	}

	public interface INetworksPlanView : IBasePlanView
	{
	}

	public interface IProductsPlanView : IBasePlanView
	{
	}
}
