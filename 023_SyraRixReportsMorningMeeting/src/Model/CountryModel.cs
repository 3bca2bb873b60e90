using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A country of the filter.
	/// </summary>
	public class CountryModel
	{
		public int Id { get; set; }
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
