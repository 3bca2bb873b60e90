using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A staff member of a country's staff tree (M3 managers and their subordinates).
	/// </summary>
	public class StaffTreeModel
	{
		public int Id { get; set; }
		public int? ParentId { get; set; }
		public string Name { get; set; }
		public int Level { get; set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
