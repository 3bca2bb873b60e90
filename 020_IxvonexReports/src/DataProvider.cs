/*
 * Reads report reference data by running stored procedures through one DbManager shared by all
 * static members. The Db property creates it on first use and registers the configured connection
 * string, so every call reuses the same instance and command timeout. Each method sets a
 * procedure, optionally adds parameters, and returns a DataTable, a typed list or a scalar.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BLToolkit.Data;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports
{
	/// <summary>
	/// Data provider
	/// </summary>
	class DataProvider
	{
		private static DbManager _db;
        private static DbManager Db
		{
			get
			{
				if (_db == null)
				{
					DbManager.DefaultConfiguration = "";
					DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
					_db = new DbManager();
                    // CommandTimeout is in seconds, so a slow procedure gets up to 15 minutes
                    // before the call fails.
                    _db.Command.CommandTimeout = 900;
				}
				return _db;
			}
		}
        
        public static DataTable GetEquipmClass
        {
            get
            {
                return Db.SetSpCommand("spDW_IPTR_EquipmentClassList").ExecuteDataTable();
            }
        }
        public static DataTable GetDistricts(object staffId, object id)
		{
            // With no id the procedure runs without parameters, and staffId is ignored.
            if (id == null)
                return Db.SetSpCommand("spDW_DistrictList").ExecuteDataTable();
            return Db.SetSpCommand("spDW_DistrictList", 
				Db.Parameter("@StaffLevel_ID", staffId), 
				Db.Parameter("@ID", id)).ExecuteDataTable();
		}

        public static List<StaffItem> GetStaffTree(DateTime date)
        {
            return Db.SetSpCommand("spDW_IPTR_TaskPerform_GET_Personal", 
                    Db.Parameter("@Date", date),
                    Db.Parameter("UserLogin", null)).ExecuteList<StaffItem>();
        }

        public static DataTable GetStaffTreeOld(Object id)
        {
            if (id != null)
            return Db.SetSpCommand("spDW_StaffTree", Db.Parameter("@ChanelType_ID", id)).ExecuteDataTable();
            return Db.SetSpCommand("spDW_StaffTree").ExecuteDataTable();
        }

        public static List<Channel> GetChannels()
        {
            return Db.SetSpCommand("MM.spDW_GetChannelList").ExecuteList<Channel>();
        }

        public static DataTable GetChannelsOld()
        {
            return Db.SetSpCommand("spDW_ChanelTypeList").ExecuteDataTable();
        }

        public static int GetUserLevel()
        {
            return (int)Db.SetSpCommand("spDW_GetUserLevel").ExecuteScalar();
        }

	}
}
