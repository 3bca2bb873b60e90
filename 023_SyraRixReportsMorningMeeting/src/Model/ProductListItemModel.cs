using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A product set of the month.
	/// </summary>
	public class ProductListItemModel
	{
		public int Id { get; set; }
		public string Name { get; set; }
	}
}
