using System;

namespace SyraRix.Reports.PTRWprices.Models
{
	/// <summary>
	/// Edited values of one price or discount row, as they are sent to #PTRWPrices.
	/// </summary>
	class EditModel
	{
		public Int64 Id { get; set; }
		public Decimal Value { get; set; }
		public DateTime StartDate { get; set; }
		public DateTime EndDate { get; set; }
		public Int32 Status { get; set; }
	}
}
