/*
 * Edits which plan column each CAPS subtarget of the chosen country and month is bound to. Load
 * adds the grid columns, reads the subtargets and snapshots each one's column id. SaveData
 * compares the grid rows with that snapshot and, for each changed row, unbinds the old column and
 * binds the new one. Both SaveData and the auto-mapping button then reload, which also refreshes
 * the snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.View;

namespace SyraRix.Reports.MorningMeeting.Controller
{
	/// <summary>
	/// Controller for the CAPS subtargets of the chosen country and month and the plan column each
	/// is bound to; Save moves the bindings the user changed, auto-mapping binds the unbound ones.
	/// </summary>
	public class CapsSubtargetsController : BaseSettingsController<CapsSubtargetModel>
	{
		private Dictionary<long, int?> _loadedColumns = new Dictionary<long, int?>();

		public CapsSubtargetsController(ISettingsView view)
			: base(view, false)
		{
			// Adds an extra button to the settings view that runs AutoMapping.
			SettingsView.AddButton("Автосопоставление", AutoMapping);
		}

		protected override List<CapsSubtargetModel> Load()
		{
			var date = FilterController.Date;
			var countryId = FilterController.CurrentCountry.Id;
			SettingsView.AddColumn("SubtargetId", "Подцель CAPS", true);
			SettingsView.AddColumn("Name", "Название", true);
			SettingsView.AddLookupColumn("ColumnId", "Столбец плана", DataProvider.GetRatingsColumnsList(date, countryId), "ColumnId", "ColumnName", canClear: true);
			var subtargets = DataProvider.GetCapsSubtargets(countryId, date);
			// The snapshot is keyed by SubtargetId. ToDictionary throws if the provider returns
			// the same id twice.
			_loadedColumns = subtargets.ToDictionary(s => s.SubtargetId, s => s.ColumnId);
			return subtargets;
		}

		public void AutoMapping()
		{
			DataProvider.ForceSubtargetsAutoMapping(FilterController.CurrentCountry.Id, FilterController.CurrentM3.Id, FilterController.Date);
			LoadData(true);
		}

		public override void SaveData()
		{
			// Only rows whose column differs from the snapshot are written. The indexer throws for
			// a row whose id is not in the snapshot.
			foreach (var subtarget in Items.Where(s => s.ColumnId != _loadedColumns[s.SubtargetId]))
			{
				var loaded = _loadedColumns[subtarget.SubtargetId];
				// For example, 5 to 7 unbinds 5 and binds 7. Cleared from 5 to none only unbinds.
				// None to 7 only binds.
				if (loaded.HasValue)
				{
					DataProvider.UnbindColumnToSubtargets(loaded.Value, subtarget.SubtargetId);
				}
				if (subtarget.ColumnId.HasValue)
				{
					DataProvider.BindColumnToSubtargets(subtarget.ColumnId.Value, subtarget.SubtargetId);
				}
			}
			LoadData(true);
		}
	}
}
