/*
 * Wraps the route-management stored procedures in static methods that return DataTables, a flag,
 * or run non-queries. Most methods share one lazily created DbManager reached through Db. Each of
 * these sets a stored procedure on Db and hands Db to AllerelLogger.DoSafeDbTraceLoge. It runs the
 * command itself only when that call returns null; otherwise it returns the object the logger
 * produced. The obsolete route methods and the LDB branch of SaveRouteSet use DataAccessLayer
 * instead, opening and closing its connection around each call. Because the command lives on the
 * shared manager, setting it and executing it must happen with no other Db use in between.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using BLToolkit.Data;
using BLToolkit.Data.Sql;
using Ixvonex.Reports.DataAccess;
using SyraRix.Core.Common.Logging;

using SyraRix.Reports.RouteManagement.Model.Route;

namespace  SyraRix.Reports.RouteManagement.DataAccess
{
	public static class DataProvider
	{
        /// <summary>
        /// Re-checks on every access: the first read creates the manager, and a changed configured
        /// connection string closes the old manager and builds a new one. Repeated reads within one
        /// method therefore reach the same instance only while the configuration stays the same.
        /// </summary>
        private static DbManager Db
        {
            get
            {
                if (_db == null)
                {
                    DbManagerInit();
                }
                else
                {
                    if (CheckDbWasChanged())
                    {
                        _db.Close();
                        DbManagerInit();
                    }
                }

                return _db;
            }
        }

        private static bool CheckDbWasChanged()
        {
            // A substring test, not equality: the manager counts as current as long as its
            // connection string appears anywhere inside the configured one.
            return !HostConfiguration.DBSqlConnection.Contains(_db.Connection.ConnectionString);
        }

        private static void DbManagerInit()
        {
            // Clears the default configuration name and registers the configured string first, so
            // that the new DbManager() below picks up that connection.
            DbManager.DefaultConfiguration = string.Empty;

            DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);

            _db = new DbManager();
            // This timeout applies to every command run through the shared manager.
            _db.Command.CommandTimeout = 900; // 15 min
        }

        #region Dictionaries

        public static DataTable GetCustomers()
        {
            Db.SetSpCommand("spDW_RMT_CustomersGetList");
            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            // A non-null object from the logger becomes the result and the procedure is not run
            // here; it must be a DataTable or the cast throws.
            if (cache != null)
                return (DataTable) cache;

            return Db.ExecuteDataTable();
        }

        public static DataTable GetSupervisors(int custId = 0)
        {
            // 0 means no customer filter and is sent as SQL NULL rather than as 0.
            object sqlCustId = DBNull.Value;
            if (custId != 0)
            {
                sqlCustId = custId;
            }

            Db.SetSpCommand("spDW_RMT_SupervisorsGetList", Db.Parameter("@cust_id", sqlCustId));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable)cache;

            return Db.ExecuteDataTable();
        }

        public static DataTable GetMerchandisers(int svId, int custId = 0)
        {
            object sqlCustId = DBNull.Value;
            if (custId != 0)
            {
                sqlCustId = custId;
            }
            // svId is always sent as given, while custId 0 becomes NULL, as in GetSupervisors.
            Db.SetSpCommand("spDW_RMT_MerchandisersGetList", Db.Parameter("@SupervisorId", svId), Db.Parameter("@cust_id", sqlCustId));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable)cache;

            return Db.ExecuteDataTable();
        }
        #endregion

        #region Routes

        /// <summary>
        /// Get routes for specified merch
        /// </summary>
        [Obsolete("Use GetRouteView instead.")]
        public static DataTable GetRoutes(int merchId)
        {
            DataTable dt = null;
            // Opened before the try, so an open failure skips CloseConnection; once the connection
            // is open, the finally block always closes it.
            DataAccessLayer.OpenConnection();
            try
            {
                var dt2 = DataAccessLayer.ExecuteStoredProcedure("spDW_RMT_RoutesGetList",
                                                                 new SqlParameter("@MerchId", merchId));
                // Keeps only the first result set; the method returns null when there is none.
                if (dt2 != null && dt2.Tables.Count > 0)
                    dt = dt2.Tables[0];
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }

            return dt;
        }

        

        /// <summary>
        /// Get outlets in route
        /// </summary>
        [Obsolete("Use GetRouteView instead.")]
        public static DataTable GetRouteOutlets(long routeId)
        {
            DataTable dt = null;
            DataAccessLayer.OpenConnection();
            try
            {
                var dt2 = DataAccessLayer.ExecuteStoredProcedure("spDW_RMT_RouteOutletsGetList",
                                                                 new SqlParameter("@RouteId", routeId));
                // Same shape as GetRoutes: the first table, or null when the procedure returns no
                // result set.
                if (dt2 != null && dt2.Tables.Count > 0)
                    dt = dt2.Tables[0];
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }

            return dt;
        }

        #endregion Routes

        #region	RouteView

        public static DataTable GetRouteView(int typeOfRoute, DateTime date, int custId, int entityId, int entityType)
        {
            // All five values are sent unchanged, zeros included; nothing is mapped to NULL here.
            Db.SetSpCommand("spDW_RMT_RouteView", 
                Db.Parameter("@TypeOfRoute", typeOfRoute),
                Db.Parameter("@Date", date),
                Db.Parameter("@cust_id", custId),
                Db.Parameter("@entityId", entityId),
                Db.Parameter("@entityType", entityType));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable)cache;

            return Db.ExecuteDataTable();
        }

        #endregion

        #region RouteSet

        /// <summary>
        /// Сохранить RouteSet для указанного супервайзера.
        /// </summary>
        /// <param name="routeSetId">Идентификатор RouteSet (0 - создать новый RouteSet).</param>
        /// <param name="svId">Идентификатор супервайзера.</param>
        /// <param name="date">Дата.</param>
        /// <param name="nameOfRouteSet">Название RouteSet.</param>
        /// <param name="custId">Идентификатор ТС.</param>
        /// <param name="isLoad"> Загружен ли маршрут в SW.</param>
        /// <param name="xmlData">
        /// XML документ с информацией о каждом мерчандайзере.
        /// Пример:
        /// <![CDATA[
        ///     <Data>
        ///         <Route _ID="0" _Name="Name0">
        ///             <Oultet _ID="1001" _Type="1" _Position="1" />
        ///             <Oultet _ID="1002" _Type="1" _Position="2" />
        ///         </Route>
        ///         <Route _ID="1" _Name="Name1">
        ///             <Oultet _ID="1003" _Type="2" _Position="1" />
        ///             <Oultet _ID="1004" _Type="2" _Position="2" />
        ///             <Oultet _ID="1005" _Type="2" _Position="3" />
        ///         </Route>
        ///     </Data>
        /// ]]>
        /// Идентификаторы маршрутов не обязательно должны быть того же типа, что возвращаются из базы (M1_ID, ROUT_ID, C_ID).
        /// Важна лишь уникальность (C_ID для M2 Route, как правило = NULL) поэтому подходит любой целочисленный тип для RouteId.
        /// </param>
        public static void SaveRouteSet(int routeSetId, int svId, DateTime date, string nameOfRouteSet, int custId, bool isLoad, System.Data.SqlTypes.SqlXml xmlData, System.Data.SqlTypes.SqlXml xmlDataRoute)
        {
            // In LDB mode the save goes through DataAccessLayer against the LDB catalog; otherwise
            // it runs on Db with the trace logger in front.
            if (DataAccessLayer.IsLDB)
            {
                try
                {
                    try
                    {
                        // Keeps the server and credentials of the SW connection and only changes
                        // the catalog to LDB; DataAccessLayer keeps this string until the finally
                        // block resets it.
                        var oldConnectionString = new CreateConnection.ConnectionToSWDB_V35().Connection.ConnectionString;
                        var builder = new System.Data.SqlClient.SqlConnectionStringBuilder(oldConnectionString);
                        builder.InitialCatalog = "LDB";

                        var newConnectionString = builder.ConnectionString;
                        DataAccessLayer.SetConnectionString(newConnectionString);
                        DataAccessLayer.OpenConnection();
                    }
                    catch (Exception ex)
                    {
                        // Any failure while building or opening the connection is raised as this
                        // fixed message; the original exception is not attached.
                        throw new Exception("Ошибка подключения к SW базе: проверьте пароль SA.");
                    }

                    // routeSetId 0 is sent as NULL, which the parameter docs describe as creating
                    // a new RouteSet.
                    object oldRouteSetId = DBNull.Value;
                    if (routeSetId != 0)
                    {
                        oldRouteSetId = routeSetId;
                    }

                    DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_RMT_WorkWithRoute", new SqlParameter("@RouteSet_ID", oldRouteSetId), new SqlParameter("@Supervisor_id", svId), new SqlParameter("@RouteSetDate", date), new SqlParameter("@Comment", nameOfRouteSet), new SqlParameter("@cust_id", custId), new SqlParameter("@isLoad", isLoad), new SqlParameter("@Data", xmlData), new SqlParameter("@DataRoute", xmlDataRoute));
                }
                finally
                {
                    // Runs even when the connection attempt failed, so DataAccessLayer returns to
                    // its default connection string after every LDB save.
                    DataAccessLayer.CloseConnection();
                    DataAccessLayer.SetConnectionStringToDefault();
                }
            }
            else
            {
                object oldRouteSetId = DBNull.Value;
                if (routeSetId != 0)
                {
                    oldRouteSetId = routeSetId;
                }

                Db.SetSpCommand("spDW_RMT_WorkWithRoute",
                    Db.Parameter("@RouteSet_ID", oldRouteSetId),
                    Db.Parameter("@Supervisor_id", svId),
                    Db.Parameter("@RouteSetDate", date),
                    Db.Parameter("@Comment", nameOfRouteSet),
                    Db.Parameter("@cust_id", custId),
                    Db.Parameter("@isLoad", isLoad),
                    Db.Parameter("@Data", xmlData),
                    Db.Parameter("@DataRoute", xmlDataRoute));

                TimeParameter timeParam = AllerelLogger.InitTimeParameter();
                // With SQLQueryType.INS, a non-null result from the logger means the write is not
                // executed here.
                var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db, SQLQueryType.INS);
                if (cache == null)
                    Db.ExecuteNonQuery();
            }
        }

        
        public static void InitRmt()
        {
            // Takes no parameters and reads no result.
            Db.SetSpCommand("spDW_RMT_Init");

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db, SQLQueryType.INS);
            if (cache == null)
                Db.ExecuteNonQuery();
        }

        public static void DeleteRouteSet(int routeSetId)
        {
            // The id is passed as is; unlike SaveRouteSet, 0 is not turned into NULL.
            Db.SetSpCommand("spDW_RMT_RouteSetDel",
                Db.Parameter("@RouteSet_ID", routeSetId));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db, SQLQueryType.INS);
            if (cache == null)
                Db.ExecuteNonQuery();
        }


        #endregion

        #region Reports

        public static DataTable GetFullInfo(long outletId)
        {
            // The @type argument is always 1.
            Db.SetSpCommand("spDW_RMT_OutletInfo",
                Db.Parameter("@ol_id", outletId),
                Db.Parameter("@type", 1));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable) cache;

            return Db.ExecuteDataTable();
        }

        #region Обновление SuperAdmin

        public static DataTable GetRouteList(int entityType, int entityId)
        {            
            // Parameters are listed entityId first, the reverse of the signature; SqlClient binds
            // stored procedure parameters by name, so order does not matter.
            Db.SetSpCommand("spDW_RMT_RouteList",Db.Parameter("@entityId", entityId),
                Db.Parameter("@entityType", entityType));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable)cache;

            return Db.ExecuteDataTable();
        }

        #endregion

        public static DataTable GetRouteSet(int svId)
        {
            Db.SetSpCommand("spDW_RMT_RouteSet",
                Db.Parameter("@Supervisor_id", svId));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable)cache;

            return Db.ExecuteDataTable();
        }

        public static DataTable GetRouteSetDetail(int routeSetId, short typeOfRoute)
        {
            // typeOfRoute is a short here, while GetRouteView takes an int.
            Db.SetSpCommand("spDW_RMT_RouteSetDetail",
                Db.Parameter("@RouteSet_ID", routeSetId), 
                Db.Parameter("@TypeOfRoute", typeOfRoute));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db);
            if (cache != null)
                return (DataTable)cache;

            return Db.ExecuteDataTable();
        }

        /// <summary>
        /// Возвращает информацию о состоянии флага Сохранения в БД SW.
        /// </summary>
        /// <param name="supervisorId"> Id супервайзера.</param>
        public static bool GetSaveSWStatus(int supervisorId)
        {
            Db.SetSpCommand("spDW_getSaveSWStatus",
                Db.Parameter("@Supervisor_id", supervisorId));

            TimeParameter timeParam = AllerelLogger.InitTimeParameter();
            var cache = AllerelLogger.DoSafeDbTraceLoge(CyvaLia.AllerelUI._rpRMT, timeParam, Db, SQLQueryType.DEF);
            // A value from the logger counts as true only when it converts to the integer 1;
            // otherwise the scalar is read directly as bool.
            if (cache != null)
                return Convert.ToInt32(cache) == 1;

            return Db.ExecuteScalar<bool>();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// One manager for all callers, created and replaced only inside the Db property.
        /// </summary>
        private static DbManager _db;

        #endregion
    }
}
