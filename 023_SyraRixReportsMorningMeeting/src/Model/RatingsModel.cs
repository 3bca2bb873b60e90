using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A rating KPI of an M3 and channel with its weight; Values holds "CapsChannelId,ProductGroupId" for KPI type 2.
	/// </summary>
	public class RatingsModel
	{
		public int Id { get; set; }
		public int M3Id { get; set; }
		public int ChannelId { get; set; }
		public int KpiTypeId { get; set; }
		public int? ColumnId { get; set; }
		public decimal Weight { get; set; }
		public string Values { get; set; }
	}
}
