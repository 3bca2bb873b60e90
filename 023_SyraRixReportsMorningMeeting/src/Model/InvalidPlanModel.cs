using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A loaded plan row that failed the check, with the reason.
	/// </summary>
	public class InvalidPlanModel
	{
		public int Id { get; set; }
		public int? StaffId { get; set; }
		public string StaffName { get; set; }
		public string ColumnName { get; set; }
		public string ErrorText { get; set; }
	}
}
