using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A plan column: its id, the data table field it is bound to, its caption and the band it goes under.
	/// </summary>
	public class BindedColumnModel
	{
		public int Id { get; set; }
		public string FieldName { get; set; }
		public string Name { get; set; }
		public string BandName { get; set; }
	}
}
