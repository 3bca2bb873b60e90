/*
 * Defines a five-column string table for regular discount rows, keyed by customer and Ol_ID rather
 * than a grid code, with PercentD and a date range. It is tagged PtRwTypes.RegularDiscounts.
 * CreaErrorableTable returns an empty table of this layout with an ErrorMessage column.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.PTRWprices.Utils;

namespace SyraRix.Reports.PTRWprices.Models
{
	class RegularDiscountTable:DataTable,ICloneErrorTable,IPriceType
	{
		/// <summary>
		/// Each instance owns its columns, which a second table from CreaErrorableTable needs.
		/// </summary>
		private DataColumn col1 = new DataColumn("Cust_Id", typeof(string));
		private DataColumn col2 = new DataColumn("Ol_ID", typeof(string));
		private DataColumn col3 = new DataColumn("PercentD", typeof(string));
		private DataColumn col4 = new DataColumn("StartDate", typeof(string));
		private DataColumn col5 = new DataColumn("EndDate", typeof(string));

		public RegularDiscountTable()
		{
			Columns.AddRange(new DataColumn[]
			{ 
				col1, 
				col2, 
				col3, 
				col4,
				col5
			});
			Type = PtRwTypes.RegularDiscounts;
		}

		#region IPtpType
		public PtRwTypes Type { get; private set; }
		#endregion

		#region ICloneErrorTable
		public System.Data.DataTable CreaErrorableTable()
		{
			var table = new RegularDiscountTable();
			table.Columns.Add( new DataColumn("ErrorMessage",typeof(string)) );
			return table;
		}
		#endregion
	}
}
