/*
 * Defines a five-column string table for network regular discount rows: customer, grid code,
 * PercentD and a date range. It is tagged PtRwTypes.RegularDiscountsNet. CreaErrorableTable makes
 * an empty table of the same layout with ErrorMessage appended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.PTRWprices.Utils;

namespace SyraRix.Reports.PTRWprices.Models
{
	class RegularDiscountNetTable:DataTable,ICloneErrorTable,IPriceType
	{
		private DataColumn col1 = new DataColumn("Cust_Id", typeof(string));
		private DataColumn col2 = new DataColumn("GrdCode", typeof(string));
		private DataColumn col3 = new DataColumn("PercentD", typeof(string));
		private DataColumn col4 = new DataColumn("StartDate", typeof(string));
		private DataColumn col5 = new DataColumn("EndDate", typeof(string));

		public RegularDiscountNetTable()
		{
			Columns.AddRange(new DataColumn[]
			{ 
				col1, 
				col2, 
				col3, 
				col4,
				col5
			});
			Type = PtRwTypes.RegularDiscountsNet;
		}
		#region IPriceType
		/// <summary>
		/// Publicly settable, so the value assigned in the constructor holds only until a caller
		/// assigns another.
		/// </summary>
		public PtRwTypes Type { get; set; }
		#endregion

		#region ICloneErrorTable
		public System.Data.DataTable CreaErrorableTable()
		{
			var table = new RegularDiscountNetTable();
			table.Columns.Add(new DataColumn("ErrorMessage", typeof(string)));
			return table;
		}
		#endregion
	}
}
