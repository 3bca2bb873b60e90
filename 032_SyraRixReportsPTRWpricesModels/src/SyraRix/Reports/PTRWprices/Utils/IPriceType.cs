namespace SyraRix.Reports.PTRWprices.Utils
{
	/// <summary>
	/// Tells which price type an import table holds.
	/// </summary>
	interface IPriceType
	{
		PtRwTypes Type { get; }
	}
}
