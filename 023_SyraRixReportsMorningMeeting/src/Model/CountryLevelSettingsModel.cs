using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// The settings that hold for a whole country.
	/// </summary>
	public class CountryLevelSettingsModel
	{
		public int SalesGracePeriod { get; set; }
		public int PackageDistributionPeriod { get; set; }
		public int AkbCalcMethodId { get; set; }
		public int SrCalcMethodId { get; set; }
	}
}
