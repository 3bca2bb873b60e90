/*
 * Holds the current user's roles in one static list shared by the whole module. It answers role
 * questions from that list.
 */
using System.Collections.Generic;
using System.Linq;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.Utils;

namespace SyraRix.Context
{
	/// <summary>
	/// The signed-in user's roles (read at module start) and what they allow.
	/// </summary>
	public static class UserContext
	{
		private static List<RoleModel> _roles = new List<RoleModel>();

		public static List<RoleModel> Roles
		{
			get { return _roles; }
			// Null becomes an empty list, so IsInRole then returns false for every role instead of
			// throwing.
			set { _roles = value ?? new List<RoleModel>(); }
		}

		public static bool CanEditPlans
		{
			get { return IsInRole(DataRepository.AdminRoleName) || IsInRole(DataRepository.PlannerRoleName); }
		}

		public static bool CanEditSettings
		{
			get { return IsInRole(DataRepository.AdminRoleName); }
		}

		public static bool IsInRole(string roleName)
		{
			// This is an exact, case-sensitive name match, and duplicate roles change nothing.
			return _roles.Any(r => r.RoleName == roleName);
		}
	}
}
