using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A market program chosen for an M3.
	/// </summary>
	public class ActionListModel
	{
		public int M3Id { get; set; }
		public int ActionId { get; set; }
		public string ActionName { get; set; }
	}
}
