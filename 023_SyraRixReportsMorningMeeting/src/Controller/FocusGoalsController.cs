/*
 * Edits the focus targets of the chosen M3 that fall within the chosen month. Load reads the
 * targets, the manual details and the auto details for the month's span. It keeps the current M3's
 * targets and merges each one with its details into a grid row. SaveData writes every target,
 * takes back its id, then writes the manual or auto details depending on IsManual, and reloads.
 * New rows default to the whole month, and only stored rows are deleted from the database.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Controller for the focus targets of the chosen M3 that run in the chosen month, each with
	/// its details.
	/// </summary>
	public class FocusGoalsController : BaseSettingsController<FocusGoalRowModel>
	{
		public FocusGoalsController(ISettingsView view)
			: base(view, true)
		{
		}

		private DateTime DateTo
		{
			// One month forward minus one day gives the last day of the chosen month: the 30th for
			// a 30-day month, the 31st for a 31-day one.
			get { return FilterController.Date.AddMonths(1).AddDays(-1); }
		}

		protected override List<FocusGoalRowModel> Load()
		{
			var date = FilterController.Date;
			var countryId = FilterController.CurrentCountry.Id;
			// With no M3 selected the id is 0, so only targets stored with M3Id 0 are shown.
			var m3Id = FilterController.CurrentM3 == null ? 0 : FilterController.CurrentM3.Id;
			// The product lookup offers only level 2 products that have an ItemId, using that
			// ItemId as the key.
			var products = DataProvider.GetProductList(countryId, false).Where(p => p.Level == 2 && p.ItemId.HasValue)
				.Select(p => new ListItemModel { Id = p.ItemId.Value, Name = p.Name }).ToList();
			SettingsView.AddColumn("TargetName", "Цель");
			SettingsView.AddLookupColumn("TypeId", "Тип", DataProvider.GetGoalTypesList());
			SettingsView.AddColumn("StartDate", "Начало", format: "dd.MM.yyyy");
			SettingsView.AddColumn("EndDate", "Окончание", format: "dd.MM.yyyy");
			SettingsView.AddColumn("ChannelMask", "Каналы (маска)");
			SettingsView.AddColumn("Description", "Задача (ручная)");
			SettingsView.AddLookupColumn("KpiId", "Показатель (авто)", DataProvider.GetAutoGoalsTypesList());
			SettingsView.AddLookupColumn("ProductId", "Продукт (авто)", products);

			var manual = DataProvider.GetManualDetailsList(date, DateTo, countryId);
			var auto = DataProvider.GetAutoDetailsList(date, DateTo, countryId);
			return DataProvider.GetGoalsList(date, DateTo, countryId).Where(g => g.M3Id == m3Id).Select(g =>
			{
				// The first auto detail row for the target supplies KpiId and ProductId. With
				// none, both stay null.
				var details = auto.FirstOrDefault(a => a.TargetId == g.TargetId);
				// The description comes from the first manual detail row of the same target, or
				// stays null.
				return new FocusGoalRowModel
				{
					TargetId = g.TargetId, M3Id = g.M3Id, TargetName = g.TargetName, IsManual = g.IsManual, CreationDate = g.CreationDate,
					StartDate = g.StartDate, EndDate = g.EndDate, ChannelMask = g.ChannelMask,
					Description = manual.Where(m => m.TargetId == g.TargetId).Select(m => m.Description).FirstOrDefault(),
					KpiId = details == null ? (int?)null : details.TargetTypeId,
					ProductId = details == null ? null : details.Products
				};
			}).ToList();
		}

		protected override FocusGoalRowModel NewItem()
		{
			// Needs an M3 selected; the new target spans from the 1st to the last day of the
			// month.
			return new FocusGoalRowModel { M3Id = FilterController.CurrentM3.Id, TargetName = "Новая цель", IsManual = true, CreationDate = DateTime.Now, StartDate = FilterController.Date, EndDate = DateTo };
		}

		protected override void Delete(FocusGoalRowModel item)
		{
			// A TargetId of 0 or less marks a row that was never stored, so there is nothing to
			// delete.
			if (item.TargetId > 0)
			{
				DataProvider.DeleteGoal(item.TargetId);
			}
		}

		/// <summary>
		/// Saves each target, then the details of its type.
		/// </summary>
		public override void SaveData()
		{
			foreach (var goal in Items)
			{
				// The returned id is written back, so a new row gets its stored id here and its
				// details are saved under it.
				goal.TargetId = DataProvider.UpdateGoal(goal, FilterController.CurrentCountry.Id);
				if (goal.IsManual)
				{
					DataProvider.UpdateManualDetails(new ManualGoalDetailsModel { TargetId = goal.TargetId, Description = goal.Description });
				}
				else
				{
					// A missing KPI is stored as type 0.
					DataProvider.UpdateAutoDetails(new AutoGoalDetailsModel { TargetId = goal.TargetId, TargetTypeId = goal.KpiId ?? 0, Products = goal.ProductId });
				}
			}
			LoadData(true);
		}
	}
}
