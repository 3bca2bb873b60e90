using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A CAPS subtarget and the plan column it is bound to.
	/// </summary>
	public class CapsSubtargetModel
	{
		public long SubtargetId { get; set; }
		public string Name { get; set; }
		public int? ColumnId { get; set; }
	}
}
