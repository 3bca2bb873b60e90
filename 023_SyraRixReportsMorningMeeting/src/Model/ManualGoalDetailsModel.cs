using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// The task text of a manual focus target.
	/// </summary>
	public class ManualGoalDetailsModel
	{
		public int TargetId { get; set; }
		public string Description { get; set; }
	}
}
