namespace SyraRix.Reports.PTRWprices.Utils
{
	/// <summary>
	/// User access levels as dbo.spPTRWGetAcces returns them; 0 also stands for any failure.
	/// </summary>
	public enum AccessLevel
	{
		None = 0,
		ReadOnly = 1,
		ReadWrite = 2
	}
}
