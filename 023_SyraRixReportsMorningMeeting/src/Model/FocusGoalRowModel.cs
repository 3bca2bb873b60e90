namespace SyraRix.Reports.MorningMeeting.Model
{
	/// <summary>
	/// A focus target with its details in one grid row: the task text of a manual target, the KPI
	/// and product of an automatic one. Type 1 is manual.
	/// </summary>
	public class FocusGoalRowModel : FocusGoalModel
	{
		public int TypeId
		{
			get { return IsManual ? 1 : 2; }
			set { IsManual = value == 1; }
		}

		public string Description { get; set; }
		public int? KpiId { get; set; }
		public int? ProductId { get; set; }
	}
}
