using System;

namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A node of the product tree: Id is the node's own id, ItemId the product (or product group) id at its Level.
	/// </summary>
	public class ProductTreeModel
	{
		public int Id { get; set; }
		public int? ParentId { get; set; }
		public int? ItemId { get; set; }
		public int Level { get; set; }
		public string Name { get; set; }
	}
}
