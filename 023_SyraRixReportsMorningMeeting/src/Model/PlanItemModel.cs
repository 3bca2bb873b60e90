using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// One edited plan value: the employee's row and the plan column.
	/// </summary>
	public class PlanItemModel
	{
		public int EmployeeId { get; set; }
		public int ColumnId { get; set; }
		public decimal? Value { get; set; }
	}
}
