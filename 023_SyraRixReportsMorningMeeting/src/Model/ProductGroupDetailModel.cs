using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A product (ItemId at Level) that belongs to a product set.
	/// </summary>
	public class ProductGroupDetailModel
	{
		public int SKUGroupId { get; set; }
		public int? ItemId { get; set; }
		public int Level { get; set; }
	}
}
