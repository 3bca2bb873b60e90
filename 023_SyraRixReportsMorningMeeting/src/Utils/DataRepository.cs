using System.Collections.Generic;

namespace SyraRix.Reports.MorningMeeting.Utils
{
	/// <summary>
	/// A database column name part and the text the screens show for it.
	/// </summary>
	public class ColumnNameMapping
	{
		public string NameDB { get; set; }
		public string NameUI { get; set; }
	}

	/// <summary>
	/// Fixed lists the screens use.
	/// </summary>
	public static class DataRepository
	{
		/// <summary>
		/// Product plan column names from the database, with their screen text "Product - KPI".
		/// </summary>
		public static readonly List<ColumnNameMapping> ProductColumns = new List<ColumnNameMapping>
		{
			new ColumnNameMapping { NameDB = "_Vol", NameUI = " - Объём" },
			new ColumnNameMapping { NameDB = "_Distr", NameUI = " - Дистрибуция" }
		};

		/// <summary>
		/// Roles (dbo.spDW_URM_GetUserRoles) that may edit plans; settings (product sets, SKU
		/// lists) only the first.
		/// </summary>
		public const string AdminRoleName = "MM_Admin";
		public const string PlannerRoleName = "MM_Planner";
	}
}
