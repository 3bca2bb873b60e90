namespace SyraRix.Reports.MorningMeeting.Utils
{
	/// <summary>
	/// Which list types a screen's filter offers (see DataProvider.GetListTypes); None offers none.
	/// </summary>
	public enum ListTypeEnum
	{
		None = 0,
		ProductSet = 1,
		SKUList = 2
	}
}
