/*
 * Runs stored procedures for the on-invoice report and returns each result as a DataTable. The
 * tree and action methods share one DbManager, which is created on the first call of any of them
 * and then reused. GetMainReportData sends SqlParameters through DataAccessLayer instead and does
 * not use that manager.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BLToolkit.Data;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.OnInvoice.DataProviders
{
	public static class DataProvider
	{
		#region Private Properties
		private static DbManager _db = null;
		/// <summary>
		/// The manager is built only on first access. Later calls reuse the same instance and its
		/// command timeout.
		/// </summary>
		private static DbManager Db
		{
			get
			{
				if(_db == null)
				{
					BLToolkit.Data.DbManager.DefaultConfiguration = String.Empty;
					DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
					_db = new DbManager();
					// CommandTimeout is measured in seconds, so each procedure may run for up to
					// 15 minutes.
					_db.Command.CommandTimeout = 900;
				}
				return _db;
			}
		}
		#endregion

		public static DataTable GetTerritoryTree(int levelFrom, int levelTo)
		{
			DataTable dt = Db.SetSpCommand(
												 "spDW_GetTerritoryTree",
												 Db.Parameter("LevelFrom", levelFrom),
												 Db.Parameter("LevelTo", levelTo)).ExecuteDataTable();
			return dt;
		}

		public static DataTable GetDistributorsTree(out int distrLevel)
		{
			DataSet ds = Db.SetSpCommand("spDW_GetDistributorsTree").ExecuteDataSet();
			DataTable dt = null;
			// If no result set comes back, dt stays null and no exception is thrown.
			if (ds != null && ds.Tables.Count > 0)
				dt = ds.Tables[0];
			// When a second result set is present, its first cell holds the distributor level.
			// Without it the level falls back to 4.
			if (ds != null && ds.Tables.Count > 1)
				distrLevel = (int)ds.Tables[1].Rows[0][0];
			else
				distrLevel = 4;
			return dt;
		}

		public static DataTable GetStaffingTree(DateTime date)
		{
		    DataTable dt = Db.SetSpCommand("spDW_MP_GetHistoryStaff", Db.Parameter("Date", date)).
		        ExecuteDataTable();
            // ToTable copies only the rows that pass the view's filter. Rows with Level 0 or below
            // are dropped, so levels 0, 1, 2 become 1, 2.
            DataView dv = dt.DefaultView;
            dv.RowFilter = "Level > 0";
            dt = dv.ToTable();

            return dt;
		}

        public static DataTable GetActions(DateTime dateFrom, DateTime dateTo)
	    {
	        DataTable dt = Db.SetSpCommand("spDW_MP_ActionListInPeriod", 
                Db.Parameter("StardDate", dateFrom),
                Db.Parameter("EndDate", dateTo)).ExecuteDataTable();
	        return dt;
	    }

        public static DataTable GetLimitPeriods(DateTime dateFrom, DateTime dateTo)
	    {
            DataTable dt = Db.SetSpCommand("spDW_MP_ActionLimitPeriod",
                Db.Parameter("StardDate", dateFrom),
                Db.Parameter("EndDate", dateTo)).ExecuteDataTable();
            return dt;
	    }
        
        public static DataTable GetMainReportData(ReportInfo settings)
		{
            DataTable result = null;

            const string sp_GetData = "spDW_MP_InvoiceNoReport";

		    // XmlHelper turns the ID collections into XML text. The three flags set detalisation
		    // by orders, by SKUs and by action SKUs.
		    var parameters = new[]
		                     	{
									new SqlParameter("DateStartReport", settings.DateFrom),
									new SqlParameter("DateEndReport", settings.DateTo),
									new SqlParameter("StaffID", XmlHelper.GetXmlDescription(settings.StaffingsIds)),
									new SqlParameter("Action_ID", XmlHelper.GetXmlDescription(settings.ActionIds)),
									new SqlParameter("FieldCode", XmlHelper.GetXmlDescription(settings.PosIds)),
									new SqlParameter("InvoiceNoShow", settings.DetalisationByOrders),
                                    new SqlParameter("SKU_Detail", settings.DetalisationBySKUs),
                                    new SqlParameter("SKU_Discount", settings.DetalisationByActionSKUs)
								};
            DataSet ds = DataAccessLayer.ExecuteStoredProcedure(sp_GetData, parameters);

            // Only the first table is returned, and a null DataSet gives null.
            if (ds != null)
            {
                result = ds.Tables[0];
            }
            
            return result;
		}
	}
}
