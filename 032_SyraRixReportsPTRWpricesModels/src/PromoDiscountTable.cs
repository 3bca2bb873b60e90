/*
 * Lays out promo discount rows as nine string columns: customer and product identifiers with their
 * names, a PercentD value, a date range, and NomerPS and NamePS fields. The constructor tags the
 * table PtRwTypes.PromoDiscounts. CreaErrorableTable returns an empty table with the same columns
 * and a trailing ErrorMessage column. Rows of this table stay where they are.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.PTRWprices.Utils;

namespace SyraRix.Reports.PTRWprices.Models
{
	/// <summary>
	/// Таблица промо-скидок
	/// </summary>
	class PromoDiscountTable : DataTable, ICloneErrorTable, IPriceType
	{
		/// <summary>
		/// Declared as instance fields so that the error table built from a new PromoDiscountTable
		/// gets its own column objects. A DataColumn attached to one table cannot be added to
		/// another.
		/// </summary>
		private DataColumn col1 = new DataColumn("Cust_Id", typeof(string));
		private DataColumn col2 = new DataColumn("Cust_NAME", typeof(string));
		private DataColumn col3 = new DataColumn("ProductCode", typeof(string));
		private DataColumn col4 = new DataColumn("ProductName", typeof(string));
		private DataColumn col5 = new DataColumn("PercentD", typeof(string));
		private DataColumn col6 = new DataColumn("StartDate", typeof(string));
		private DataColumn col7 = new DataColumn("EndDate", typeof(string));
		private DataColumn col8 = new DataColumn("NomerPS", typeof(string));
		private DataColumn col9 = new DataColumn("NamePS", typeof(string));
		

		public PromoDiscountTable()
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
				col8,
				col9
			});
			Type = PtRwTypes.PromoDiscounts;
		}
		#region IPtpType
		public PtRwTypes Type
		{
			get;
			private set;
		}
		#endregion

		#region ICloneErrorTable
		public DataTable CreaErrorableTable()
		{ 
			var table = new PromoDiscountTable();
			table.Columns.Add( new DataColumn("ErrorMessage", typeof(string)));
			return table;
		}
		#endregion
	}
}
