using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A focus target of an M3 for a period.
	/// </summary>
	public class FocusGoalModel
	{
		public int TargetId { get; set; }
		public int M3Id { get; set; }
		public string TargetName { get; set; }
		public bool IsManual { get; set; }
		public DateTime CreationDate { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public int ChannelMask { get; set; }
	}
}
