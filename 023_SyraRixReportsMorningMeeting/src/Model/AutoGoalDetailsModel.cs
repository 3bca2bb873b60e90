using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// The KPI and product of an automatic focus target.
	/// </summary>
	public class AutoGoalDetailsModel
	{
		public int TargetId { get; set; }
		public int TargetTypeId { get; set; }
		public int? Products { get; set; }
	}
}
