namespace SyraRix.Reports.MorningMeeting.DataAccess
{
	/// <summary>
	/// Field names shared with the database procedures.
	/// </summary>
	public static class SqlConstants
	{
		public const string ItemIdFieldName = "Item_ID";
		public const string LevelFieldName = "Level";
		public const string StaffIdFieldName = "StaffID";
		public const string StaffNameFieldName = "StaffName";
	}
}
