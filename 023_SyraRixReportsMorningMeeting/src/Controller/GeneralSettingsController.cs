/*
 * Edits the common settings of every M3 of the chosen country for the chosen month, one row per
 * M3. The M3 column is a read-only lookup. SaveData writes each row for the month and reloads.
 */
using System.Collections.Generic;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Controller for the common settings of each M3 of the chosen country and month.
	/// </summary>
	public class GeneralSettingsController : BaseSettingsController<GeneralSettingsModel>
	{
		public GeneralSettingsController(ISettingsView view)
			: base(view, false)
		{
		}

		protected override List<GeneralSettingsModel> Load()
		{
			// The lookup takes the filter's staff list, and reading it loads the filter if that
			// has not happened yet.
			SettingsView.AddLookupColumn("M3Id", "M3", FilterController.StaffTreeList, readOnly: true);
			SettingsView.AddColumn("AmountOfTheWorstOLs", "Худших ТТ");
			SettingsView.AddColumn("AmountOfFocusOLs", "Фокусных ТТ");
			SettingsView.AddColumn("TimeOfFirstVisit", "Первый визит", format: "HH:mm");
			SettingsView.AddColumn("TimeOfLastVisit", "Последний визит", format: "HH:mm");
			SettingsView.AddColumn("InBevBeerVolumeLimit", "Порог объёма пива");
			SettingsView.AddColumn("AmountOfDistrPushSKU", "СКЮ DistrPush");
			SettingsView.AddColumn("AmountOfFocusSKU", "Фокусных СКЮ");
			SettingsView.AddColumn("AmountOfMP", "Маркет. программ");
			SettingsView.AddColumn("AmountOfFocusTargets", "Фокусных целей");
			SettingsView.AddColumn("FocusByDSM", "Фокус DSM");
			return DataProvider.GetSettingsSet(FilterController.Date, FilterController.CurrentCountry.Id);
		}

		public override void SaveData()
		{
			foreach (var setting in Items)
			{
				// Every row is written, whether the user changed it or not.
				DataProvider.SetSettingsSet(FilterController.Date, setting);
			}
			LoadData(true);
		}
	}
}
