/*
 * Edits the rating KPIs of the chosen M3 for the chosen month. Load adds the lookup columns, then
 * the side lists of KPIs, CAPS channels and product sets, and shows only the current M3's ratings.
 * SaveData upserts each row, keeps the id it returns and reloads. Delete touches only rows that
 * are already stored.
 */
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Controller for the rating KPIs of the chosen M3 and month. A type 2 KPI takes a CAPS channel
	/// and a product set ("CapsChannelId,ProductGroupId" in Values): their ids are listed beside
	/// the grid.
	/// </summary>
	public class RatingsController : BaseSettingsController<RatingsModel>
	{
		public RatingsController(ISettingsView view)
			: base(view, true)
		{
		}

		protected override List<RatingsModel> Load()
		{
			var date = FilterController.Date;
			var countryId = FilterController.CurrentCountry.Id;
			// With no M3 selected the id is 0, so only ratings stored with M3Id 0 are shown.
			var m3Id = FilterController.CurrentM3 == null ? 0 : FilterController.CurrentM3.Id;
			SettingsView.AddLookupColumn("ChannelId", "Канал", DataProvider.GetChannelList());
			SettingsView.AddLookupColumn("KpiTypeId", "Тип", DataProvider.GetKpiTypesList());
			SettingsView.AddLookupColumn("ColumnId", "Столбец плана (тип 1)", DataProvider.GetRatingsColumnsList(date, countryId), "ColumnId", "ColumnName");
			SettingsView.AddColumn("Values", "Канал CAPS,набор (тип 2)");
			SettingsView.AddColumn("Weight", "Вес");
			SettingsView.AddList("Показатели", DataProvider.GetKpiList().Select(k => k.Name));
			// The side lists print each item as "id - name", giving the ids to type into Values.
			SettingsView.AddList("Каналы CAPS", DataProvider.GetSkipChannelList().Select(c => c.Id + " - " + c.Name));
			SettingsView.AddList("Наборы продуктов", DataProvider.GetProductSetList(date, countryId).Select(p => p.Id + " - " + p.Name));
			return DataProvider.GetRatingsList(date, countryId).Where(r => r.M3Id == m3Id).ToList();
		}

		protected override RatingsModel NewItem()
		{
			// Needs an M3 selected.
			return new RatingsModel { M3Id = FilterController.CurrentM3.Id, ChannelId = 1, KpiTypeId = 1 };
		}

		protected override void Delete(RatingsModel item)
		{
			// An Id of 0 or less means the row was never stored, so nothing is deleted.
			if (item.Id > 0)
			{
				DataProvider.DeleteRating(item.Id);
			}
		}

		public override void SaveData()
		{
			foreach (var rating in Items)
			{
				// The returned id is kept, so a new row turns into a stored one.
				rating.Id = DataProvider.UpdateRating(FilterController.CurrentCountry.Id, FilterController.Date, rating);
			}
			LoadData(true);
		}
	}
}
