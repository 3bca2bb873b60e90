/*
 * Holds a date range as a pair of settable start and end dates.
 */
using System;

namespace SyraRix.Reports.ContractMgmtClients
{
	public class UserPreferences
	{
		public DateTime DateFrom
		{
			get;
			set;
		}

		public DateTime DateTo
		{
			get;
			set;
		}
	}
}
