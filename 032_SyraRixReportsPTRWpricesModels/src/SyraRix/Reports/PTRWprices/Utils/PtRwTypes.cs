namespace SyraRix.Reports.PTRWprices.Utils
{
	/// <summary>
	/// Price types; each value is the id of its row in dbo.typeimportprices.
	/// </summary>
	public enum PtRwTypes
	{
		PTRPrices = 1,
		PTWPrices = 2,
		RegularDiscounts = 3,
		RegularDiscountsNet = 4,
		PromoDiscounts = 5,
		PromoDiscountsNet = 6
	}
}
