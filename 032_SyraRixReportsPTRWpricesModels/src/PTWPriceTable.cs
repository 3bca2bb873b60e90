/*
 * Defines an in-memory table with six string columns for PTW price rows, without the distributor
 * and grid columns the PTR table has. It is tagged PtRwTypes.PTWPrices through IPriceType.
 * CreaErrorableTable gives a new, empty copy of the layout with an ErrorMessage column appended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.PTRWprices.Utils;

namespace SyraRix.Reports.PTRWprices.Models
{
	class PTWPriceTable : DataTable, ICloneErrorTable, IPriceType
	{
		/// <summary>
		/// The columns are per-instance fields because a DataColumn can be attached to only one
		/// DataTable, and CreaErrorableTable creates a second table.
		/// </summary>
		private DataColumn col1 = new DataColumn("Cust_Id", typeof(string));
		private DataColumn col2 = new DataColumn("HLCode", typeof(string));
		private DataColumn col3 = new DataColumn("ProductCode", typeof(string));
		private DataColumn col4 = new DataColumn("Price", typeof(string));
		private DataColumn col5 = new DataColumn("StartDate", typeof(string));
		private DataColumn col6 = new DataColumn("EndDate", typeof(string));

		public PTWPriceTable()
		{
			Columns.AddRange(new DataColumn[]
			{ 
				col1, 
				col2, 
				col3, 
				col4,
				col5,
				col6
			});
			Type = PtRwTypes.PTWPrices;
		}
		#region ICloneErrorTable
		public System.Data.DataTable CreaErrorableTable()
		{
			var table = new PTWPriceTable();
			table.Columns.Add(new DataColumn("ErrorMessage", typeof(string)));
			return table;
		}
		#endregion

		#region IPtpType
		public PtRwTypes Type { get; private set; }
		#endregion
	}
}
