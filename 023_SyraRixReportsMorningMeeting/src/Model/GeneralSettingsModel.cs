/*
 * Holds the common settings of one country and M3 as plain properties, with no logic of its own.
 */
using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// The common settings of a country and M3 for a month.
	/// </summary>
	public class GeneralSettingsModel
	{
		public int CountryId { get; set; }
		public int M3Id { get; set; }
		/// <summary>
		/// These counts and the volume limit are nullable, so each may hold no value, while the two
		/// keys and the visit times always hold one.
		/// </summary>
		public int? AmountOfTheWorstOLs { get; set; }
		public int? AmountOfFocusOLs { get; set; }
		public DateTime TimeOfFirstVisit { get; set; }
		public DateTime TimeOfLastVisit { get; set; }
		public decimal? InBevBeerVolumeLimit { get; set; }
		public int? AmountOfDistrPushSKU { get; set; }
		public int? AmountOfFocusSKU { get; set; }
		public int? AmountOfMP { get; set; }
		public int? AmountOfFocusTargets { get; set; }
		public string FocusByDSM { get; set; }
	}
}
