/*
 * Edits the settings of the chosen country as a grid with exactly one row. Load adds four columns,
 * two of them lookups, and wraps the country's settings in a one-element list. SaveData writes
 * that row back and reloads.
 */
using System.Collections.Generic;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Controller for the settings of the chosen country: one row.
	/// </summary>
	public class CountrySettingsController : BaseSettingsController<CountryLevelSettingsModel>
	{
		public CountrySettingsController(ISettingsView view)
			: base(view, false)
		{
		}

		protected override List<CountryLevelSettingsModel> Load()
		{
			SettingsView.AddColumn("SalesGracePeriod", "Льготный период продаж, дн");
			SettingsView.AddColumn("PackageDistributionPeriod", "Период дистрибуции упаковки, дн");
			SettingsView.AddLookupColumn("AkbCalcMethodId", "Расчёт АКБ", DataProvider.GetAkbCalcMethods());
			SettingsView.AddLookupColumn("SrCalcMethodId", "Расчёт SR", DataProvider.GetSrCalcMethods());
			// A one-element list, so the grid shows one row and SaveData can rely on Items[0].
			return new List<CountryLevelSettingsModel> { DataProvider.GetCountrySettings(FilterController.CurrentCountry.Id) };
		}

		public override void SaveData()
		{
			DataProvider.SetCountrySettings(FilterController.CurrentCountry.Id, Items[0]);
			LoadData(true);
		}
	}
}
