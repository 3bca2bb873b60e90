using System;
using System.Collections.Generic;

namespace SyraRix.Reports.OnInvoice
{
	/// <summary>
	/// The settings the main report is loaded with, as the report's screen collects them.
	/// </summary>
	public class ReportInfo
	{
		public ReportInfo()
		{
			StaffingsIds = new List<int>();
			ActionIds = new List<int>();
			PosIds = new List<int>();
		}

		public DateTime DateFrom { get; set; }
		public DateTime DateTo { get; set; }

		public List<int> StaffingsIds { get; private set; }
		public List<int> ActionIds { get; private set; }
		public List<int> PosIds { get; private set; }

		public bool DetalisationByOrders { get; set; }
		public bool DetalisationBySKUs { get; set; }
		public bool DetalisationByActionSKUs { get; set; }
	}
}
