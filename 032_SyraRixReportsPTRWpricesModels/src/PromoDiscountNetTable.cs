/*
 * Defines an in-memory table of seven string columns for network promo discount rows, keyed by
 * distributor, customer, grid and HL codes, with a PercentD value and a date range. The
 * constructor tags it PtRwTypes.PromoDiscountsNet. CreaErrorableTable produces an empty table of
 * the same shape plus an ErrorMessage column; no rows are copied.
 */
using System.Collections.Generic;
using System.Data;
using SyraRix.Reports.PTRWprices.Utils;


namespace SyraRix.Reports.PTRWprices.Models
{
	class PromoDiscountNetTable:DataTable,ICloneErrorTable, IPriceType
	{
		/// <summary>
		/// Kept per instance so that each new table owns separate DataColumn objects.
		/// </summary>
		private DataColumn col1 = new DataColumn("DISTR_Id", typeof(string));
		private DataColumn col2 = new DataColumn("Cust_Id", typeof(string));
		private DataColumn col3 = new DataColumn("GrdCode", typeof(string));
		private DataColumn col4 = new DataColumn("HLCode", typeof(string));
		private DataColumn col5 = new DataColumn("PercentD", typeof(string));
		private DataColumn col6 = new DataColumn("StartDate", typeof(string));
		private DataColumn col7 = new DataColumn("EndDate", typeof(string));
	

		public PromoDiscountNetTable()
		{
			this.Columns.AddRange(new DataColumn[]
			{ 
				col1, 
				col2, 
				col3, 
				col4,
				col5,
				col6,
				col7
			});
			Type = PtRwTypes.PromoDiscountsNet;
		}
		#region IPriceType
		public PtRwTypes Type 
		{ 
			get; 
			private set; 
		}
		#endregion

		#region ICloneErrorTable
		public DataTable CreaErrorableTable()
		{
			var table = new PromoDiscountNetTable();
			table.Columns.Add( new DataColumn("ErrorMessage", typeof(string)) );
			return table;
		}
		#endregion
	}
}
