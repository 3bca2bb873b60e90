namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// An SKU of an M3's list (DistrPush or focus SKU) for a month: one product, its order and
	/// whether it counts in packages.
	/// </summary>
	public class SKUListItemModel : SkuGroupModel<SKUListItemModel>
	{
		public int SortOrder { get; set; }
		public int ProductCnId { get; set; }
		public bool IsInPackage { get; set; }
	}
}
