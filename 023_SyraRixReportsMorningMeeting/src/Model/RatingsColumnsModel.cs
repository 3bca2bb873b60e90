using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A plan column that a rating can use.
	/// </summary>
	public class RatingsColumnsModel
	{
		public int ColumnId { get; set; }
		public string ColumnName { get; set; }
		public string ColumnIdDescription { get; set; }
	}
}
