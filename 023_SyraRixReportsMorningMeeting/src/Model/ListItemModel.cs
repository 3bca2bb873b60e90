using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// An id and name pair for lists and combo boxes.
	/// </summary>
	public class ListItemModel
	{
		public int Id { get; set; }
		public string Name { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
