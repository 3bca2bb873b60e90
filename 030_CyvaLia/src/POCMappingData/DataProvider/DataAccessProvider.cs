/*
 * Gives static access to the stored procedures behind the POC mapping report, all sent through one
 * lazily created BLToolkit DbManager shared by every method. The first access configures it from
 * HostConfiguration.DBSqlConnection and raises the command timeout. Later calls reuse that
 * manager. The mapping queries and the category update take the same wave, staff and channel
 * filter, and the staff text is wrapped in parentheses before it is sent. Write access is granted
 * outright when IsLDB is set, and otherwise only when the access procedure returns the integer 1.
 */
using System.Data;
using BLToolkit.Data;
using Ixvonex.Reports.DataAccess;

namespace CyvaLia.POCMappingData.DataProvider
{
    internal class DataAccessProvider
    {
        #region Fields

        private static DbManager _db;

        private static DbManager Db
        {
            get
            {
                // Runs on the first access only; it clears the default configuration, adds the
                // connection string and then builds the manager.
                if (_db == null)
                {
                    DbManager.DefaultConfiguration = string.Empty;
                    DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
                    _db = new DbManager();
                    // 900 seconds, that is 15 minutes, instead of the provider's default.
                    _db.Command.CommandTimeout = 900;
                }
                return _db;
            }
        }

        #endregion

        #region Methods

        internal static DataTable GetMappingDataFlat(int waveId,string staff, string channel)
        {
            // The staff text is sent as "(" + staff + ")", so "1,2" reaches the procedure as
            // "(1,2)".
            return Db.SetSpCommand("DW_POC_Mapping_Flat_Data_calc",
                                   Db.Parameter("wave_ID", waveId),
                                   Db.Parameter("Staff_M4", "(" + staff + ")"),
                                   Db.Parameter("Channel_Type", channel))
                                   .ExecuteDataTable();
        }

        internal static DataTable GetMappingData(int waveId, string staff, string channel)
        {
            return Db.SetSpCommand("DW_POC_Mapping_Data_Report",
                                   Db.Parameter("wave_ID", waveId),
                                   Db.Parameter("Staff_M4", "(" + staff + ")"),
                                   Db.Parameter("Channel_Type", channel))
                                   .ExecuteDataTable();
        }

        internal static DataTable GetWaves()
        {
            return Db.SetSpCommand("sp_POCMappingWave").ExecuteDataTable();
        }

        internal static DataTable GetChannels()
        {
            return Db.SetSpCommand("spDW_ChannelList",
                Db.Parameter("CaseParam", 1)).ExecuteDataTable();
        }

        internal static DataTable GetStaffM4()
        {
            return Db.SetSpCommand("sp_StaffM4").ExecuteDataTable();
        }

        internal static bool UserHasWriteAccess(int reportId)
        {
            if (DataAccessLayer.IsLDB) return true;
            object access =
                Db.SetSpCommand("spDW_URM_Report_Write_Access", Db.Parameter("Object_ID", reportId))
                  .ExecuteScalar();
            // The int check rejects null, DBNull and any other result type, so each of these
            // counts as no access.
            return (access != null) && (access is int) && (((int) access) == 1);
        }

        internal static void UpdateCath(int waveId, string staff, string channel)
        {
            // The returned DataSet is discarded; the procedure is run only for its effect.
            Db.SetSpCommand("DW_POC_Mapping_Update_Cath",
                        Db.Parameter("wave_ID", waveId),
                        Db.Parameter("Staff_M4", "(" + staff + ")"),
                        Db.Parameter("Channel_Type", channel))
                        .ExecuteDataSet();
        }
        #endregion
    }
}
