using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// One row of an imported plan file.
	/// </summary>
	public class ImportedPlanModel
	{
		public int EmployeeId { get; set; }
		public string EmployeeName { get; set; }
		public string KpiName { get; set; }
		public DateTime Date { get; set; }
		public decimal Plan { get; set; }
	}
}
