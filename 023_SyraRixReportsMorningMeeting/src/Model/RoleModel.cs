using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A role of the current user.
	/// </summary>
	public class RoleModel
	{
		public int RoleId { get; set; }
		public string RoleName { get; set; }
	}
}
