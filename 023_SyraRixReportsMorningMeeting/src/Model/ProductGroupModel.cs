namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A named product set of an M3 for a month, with the products chosen for it.
	/// </summary>
	public class ProductGroupModel : SkuGroupModel<ProductGroupModel>
	{
		public double SortOrder { get; set; }
	}
}
