/*
 * Edits the market programmes chosen for the chosen M3 and month. Load caches the month's
 * programmes for the lookup and shows only the current M3's choices. SaveData sends the whole grid
 * as one comma-joined list of ids and reloads.
 */
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Controller for the market programmes chosen for the chosen M3 and month; Save replaces the
	/// M3's choice with the rows of the grid.
	/// </summary>
	public class MarketProgramsController : BaseSettingsController<ActionListModel>
	{
		private List<ListItemModel> _programs = new List<ListItemModel>();

		public MarketProgramsController(ISettingsView view)
			: base(view, true)
		{
		}

		protected override List<ActionListModel> Load()
		{
			var m3Id = FilterController.CurrentM3 == null ? 0 : FilterController.CurrentM3.Id;
			// Kept so that NewItem can offer a default programme.
			_programs = DataProvider.GetMarketProgramsList(FilterController.Date, FilterController.CurrentCountry.Id);
			SettingsView.AddLookupColumn("ActionId", "Маркетинговая программа", _programs);
			return DataProvider.GetSelectedMarketProgramsList(FilterController.Date, FilterController.CurrentCountry.Id).Where(p => p.M3Id == m3Id).ToList();
		}

		protected override ActionListModel NewItem()
		{
			// Defaults to the first programme, or to 0 when the month has none.
			return new ActionListModel { M3Id = FilterController.CurrentM3.Id, ActionId = _programs.Select(p => p.Id).FirstOrDefault() };
		}

		public override void SaveData()
		{
			// Rows with programmes 3 and 8 are sent as "3,8", repeats included. An empty grid
			// sends an empty string.
			DataProvider.SetSelectedMarketProgramsList(FilterController.Date, FilterController.CurrentCountry.Id, FilterController.CurrentM3.Id, string.Join(",", Items.Select(p => p.ActionId)));
			LoadData(true);
		}
	}
}
