/*
 * Defines an in-memory table with eight string columns for PTR price rows and tags it with
 * PtRwTypes.PTRPrices through IPriceType. Price and dates are held as text, so no parsing happens
 * at this level. CreaErrorableTable returns a new, empty table of the same layout with an
 * ErrorMessage column added.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.PTRWprices.Utils;

namespace SyraRix.Reports.PTRWprices.Models
{
	class PTRPriceTable : DataTable, ICloneErrorTable, IPriceType
	{
		/// <summary>
		/// Each column is an instance field, so every table, including one made by
		/// CreaErrorableTable, gets its own DataColumn objects. A DataColumn can belong to only one
		/// DataTable.
		/// </summary>
		private DataColumn col1 = new DataColumn("DISTR_Id", typeof(string));
		private DataColumn col2 = new DataColumn("Cust_Id", typeof(string));
		private DataColumn col3 = new DataColumn("GrdCode", typeof(string));
		private DataColumn col4 = new DataColumn("HLCode", typeof(string));
		private DataColumn col5 = new DataColumn("ProductCode", typeof(string));
		private DataColumn col6 = new DataColumn("Price", typeof(string));
		private DataColumn col7 = new DataColumn("StartDate", typeof(string));
		private DataColumn col8 = new DataColumn("EndDate", typeof(string));

		public PTRPriceTable()
		{
			Columns.AddRange(new DataColumn[]
			{ 
				col1, 
				col2, 
				col3, 
				col4,
				col5,
				col6,
				col7,
				col8
			});
			Type = PtRwTypes.PTRPrices;
		}

		#region ICloneErrorTable
		public System.Data.DataTable CreaErrorableTable()
		{
			var table = new PTRPriceTable();
			table.Columns.Add(new DataColumn("ErrorMessage", typeof(string)));
			return table;
		}
		#endregion

		#region IPtpType
		public PtRwTypes Type { get; private set; }
		#endregion
	}
}
