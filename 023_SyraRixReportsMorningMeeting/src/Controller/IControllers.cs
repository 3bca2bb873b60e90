/*
 * Contracts through which the screens drive their controllers. Each exposes the shared
 * FilterController and a LoadData, whose reload flag defaults to false, together with a SaveData.
 * Plan controllers add single-cell edits and file import. SKU controllers manage groups around a
 * current index. Settings controllers add and delete rows.
 */
using System;
using System.Collections.Generic;
using SyraRix.Reports.MorningMeeting.Model;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	public interface IBasePlanController
	{
		FilterController FilterController { get; }
		void LoadData(bool reload = false);
		void SaveData();
		void EditPlan(int employeeId, int columnId, decimal? value);
		/// <summary>
		/// Returns the imported rows that were rejected, which the plan view lists to the user.
		/// </summary>
		List<InvalidPlanModel> ImportPlans(Dictionary<int, ImportedPlanModel> plans);
	}

	/// <summary>
	/// The three plan interfaces add no members and serve only to tell the plan kinds apart.
	/// </summary>
	public interface IGeneralPlanController : IBasePlanController
	{
	}

	public interface INetworksPlanController : IBasePlanController
	{
	}

	public interface IProductsPlanController : IBasePlanController
	{
	}

	public interface ISKUConfigController
	{
		FilterController FilterController { get; }
		List<ProductTreeModel> Products { get; }
		int CurrentIndex { get; set; }
		void LoadData(bool reload = false);
		void SaveData();
		void AddSkuGroup();
		int DeleteSkuGroup();
		void SwapItems(int index1, int index2, bool isUp = false);
		List<int> GetCurrentIdList();
		string GetSelectedIdList();
		void SetSelectedIdList(string strIdList);
		bool IsCurrentSkuGroup();
		void CopySku(DateTime dateTo, List<string> staffIds);
	}

	public interface IProductGroupController : ISKUConfigController
	{
		ProductGroupModel CurrentProductGroup { get; set; }
		List<ProductGroupModel> ProductGroups { get; }
	}

	public interface ISKUListController : ISKUConfigController
	{
		SKUListItemModel CurrentSKUListItem { get; }
		List<SKUListItemModel> SKUListItems { get; }
	}

	public interface ISettingsController
	{
		FilterController FilterController { get; }
		void LoadData(bool reload = false);
		void SaveData();
		void AddItem();
		void DeleteItem();
	}
}
