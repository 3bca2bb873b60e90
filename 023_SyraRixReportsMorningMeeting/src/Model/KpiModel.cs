using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A KPI and its type.
	/// </summary>
	public class KpiModel
	{
		public int Id { get; set; }
		public string Name { get; set; }
		public int KpiTypeId { get; set; }
	}
}
