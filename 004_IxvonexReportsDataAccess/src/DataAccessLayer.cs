/*
 * Runs SQL text and stored procedures against SQL Server and returns a filled DataSet, a scalar
 * value or the command's parameter collection. Most public overloads fill in the default
 * connection string and a 900-second timeout, then fall into execute, which works on one shared
 * static SqlConnection. That connection stays open between calls made with the default string. A
 * call with a different string points it at that string for the one call, then closes it and
 * empties its string. The setters and Open/CloseConnection change this shared state for all
 * callers, while ExecuteStoredProcedureInNewConnection and the private fill helpers use a
 * connection of their own per call.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Remoting.Messaging;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.DataAccess.Exceptions;

namespace Ixvonex.Reports.DataAccess
{
    /// <summary>
    /// DataAccess layer
    /// </summary>
    public class DataAccessLayer
    {
        #region Private fields
        /// <summary>
        /// Read from HostConfiguration.DBSqlConnection once, when the class is first used. Setting
        /// DBSqlConnection later has no effect here until SetConnectionStringToDefault is called.
        /// </summary>
        private static string _connectionString = HostConfiguration.DBSqlConnection;
        private const string LDB_NAME = "LDB";
        #endregion

        #region Properties
        /// <summary>
        /// Gets ConnectionString
        /// </summary>
        public static SqlConnectionStringBuilder ConnectionString
        {
            get
            {
                // Each read parses the current string into a new builder, so editing the returned
                // object does not change the string used for queries.
                return new SqlConnectionStringBuilder(_connectionString);
            }
        }

        /// <summary>
        /// true if the current database is LDB, false otherwise
        /// </summary>
        public static bool IsLDB
        {
            get
            {
                // The catalog name must match exactly: with Initial Catalog=LDB this is true, but
                // with ldb it is false, because string equality here is case-sensitive.
                return (ConnectionString.InitialCatalog == LDB_NAME);
            }
        }
        #endregion

        // This handles ensuring that a connection has been opened from the connection pool.  
        // This removes the requirement for the MARS setting.
        private static SqlConnection _conn;
        #region Public methods

        /// <summary>
        /// Opens the connection.
        /// </summary>
        public static void OpenConnection()
        {
            // Only creates the connection object with the current string. execute or
            // ExecuteNonQueryStoredProcedureWithOutput opens it later, when it is first needed.
            _conn = new SqlConnection(_connectionString);
        }

        /// <summary>
        /// Close the connection.
        /// </summary>
        public static void CloseConnection()
        {
            // Throws NullReferenceException if no earlier call has created _conn.
            _conn.Close();
        }

        /// <summary>
        /// Set current connection string
        /// </summary>
        /// <param name="connectionString">Connection strings</param>
        public static void SetConnectionString(string connectionString)
        {
            ConnectionFailedException exception;
            // The new string is proven by opening and closing a throwaway connection before
            // anything changes. On failure the ConnectionFailedException is thrown, and the
            // current string and shared connection stay as they were.
            CheckConnectionString(connectionString, out exception);
            if(exception != null)
                throw exception;

            _connectionString = connectionString;
            // An existing shared connection is closed and replaced by a new, unopened one on the
            // new string, so the next query connects with it. When none exists yet, execute
            // creates it on first use.
            if (_conn != null)
            {
                _conn.Close();
                OpenConnection();
            }
        }

        /// <summary>
        /// Set default connection string
        /// </summary>
        public static void SetConnectionStringToDefault()
        {
            // Unlike SetConnectionString, the configured string is not test-opened first, so a bad
            // value only shows up on the next query.
            _connectionString = HostConfiguration.DBSqlConnection;
            if (_conn != null)
            {
                _conn.Close();
                OpenConnection();
            }
        }

        /// <summary>
        /// Try to open connection
        /// </summary>
        /// <param name="connectionString">Connection strings</param>
        /// <returns>null if open succeeds, otherwise the failure</returns>
        public static ConnectionFailedException CheckConnectionString(string connectionString)
        {
            // Uses the out-parameter overload below. The test connection never touches _conn or
            // _connectionString.
            ConnectionFailedException exception;
            CheckConnectionString(connectionString, out exception);
            return exception;
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Try to open connection and return result
        /// </summary>
        /// <param name="connectionString">Connection strings</param>
        /// <param name="exception"></param>
        private static void CheckConnectionString(string connectionString, out ConnectionFailedException exception)
        {
            try
            {
                using(var sqlConn = new SqlConnection(connectionString))
                {
                    sqlConn.Open();
                    // Open either succeeds or throws, so the non-open branch only covers a state
                    // other than Open after a normal return. The using block closes the test
                    // connection in every case.
                    exception = (sqlConn.State == ConnectionState.Open
                                     ? null
                                     : new ConnectionFailedException(connectionString, null));
                }
            }
            catch (Exception ex)
            {
                // Every exception, including a malformed connection string rejected by the
                // SqlConnection constructor, is captured into the out value instead of
                // propagating.
                exception = new ConnectionFailedException(connectionString, ex);    
            }
        }

        /// <summary>
        ///执行sql语句，存储过程等
        /// </summary>
        /// <param name="query">sql语句或者存储过程名或者表名</param>
        /// <param name="queryType">枚举类型 SQLQueryType（Scalar,NonQuery,Select）</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="cmdtype">枚举类型 CommandType（Text,StoredProcedure,TableDirect）</param>
        /// <param name="connectionString">远端数据库连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns></returns>
        private static object execute(string query, SQLQueryType queryType, int timeout, CommandType cmdtype, string connectionString, params SqlParameter[] procParams)
        {
            bool isLocalConnection = false;
            // _conn is created on demand, so the first query works without an OpenConnection call.
            if (_conn == null)
                OpenConnection();

            // The connectionString argument is used when the shared connection has no string or
            // when the argument differs from the default string.
            if (String.IsNullOrEmpty(_conn.ConnectionString) || connectionString != _connectionString)
            {
                // Trace: with default string A, a call with string B closes the shared connection,
                // points it at B and flags it local, so the finally block closes it and empties
                // its string. The next call with A then sees an empty string, is repointed to A
                // and flagged local as well. From then on every call reconnects and closes, until
                // OpenConnection or a connection-string setter creates a fresh connection object.
                _conn.Close();
                _conn.ConnectionString = connectionString;
                isLocalConnection = true;
            }
        
            using (SqlCommand sqlcmd = new SqlCommand(query, _conn))
            {
                try
                {
                    // A null array, as passed by the shorter overloads, adds no parameters.
                    if (procParams != null)
                        foreach (var param in procParams)
                        {
                            // Each caller parameter is copied with its name, SqlDbType, Size,
                            // Value and Direction instead of being added directly, because a
                            // SqlParameter can belong to only one parameter collection. The
                            // caller's array can therefore be passed again, but output values land
                            // in the copies, not in the caller's objects.
                            var p = new SqlParameter(param.ParameterName, param.SqlDbType, param.Size)
                                    {
                                        Value = param.Value,
                                        Direction = param.Direction
                                    };
                            sqlcmd.Parameters.Add(p);
                        }
                    sqlcmd.CommandType = cmdtype;
                    sqlcmd.CommandTimeout = timeout;

                    // Opened only when closed, so a shared connection left open by an earlier
                    // default-string call is reused as is.
                    if (_conn.State != ConnectionState.Open)
                        _conn.Open();

                    switch (queryType)
                    {
                        case SQLQueryType.Select:
                            {
                                using (var sda = new SqlDataAdapter(sqlcmd))
                                {
                                    // Binary remoting format makes the DataSet serialize in binary
                                    // form when it goes through binary serialization or remoting.
                                    var ds = new DataSet {RemotingFormat = SerializationFormat.Binary};
                                    // Fill adds one table per result set. Returning from inside
                                    // the using still runs the finally below, so a local
                                    // connection is closed after the fill.
                                    sda.Fill(ds);
                                    return ds;
                                }
                            }
                        case SQLQueryType.NonQuery:
                            sqlcmd.ExecuteNonQuery();
                            // The returned collection holds the copied parameters after execution,
                            // so output and return-value parameters can be read from it by name.
                            return sqlcmd.Parameters;

                        case SQLQueryType.Scalar:
                            // ExecuteScalar gives the first column of the first row, null when
                            // there are no rows, and DBNull.Value when that cell is SQL NULL.
                            return sqlcmd.ExecuteScalar();

                        default:
                            // This throw sits inside the try, so it also reaches callers wrapped
                            // with the DataAccess message prefix.
                            throw new Exception("Unsupported query type.");
                    }
                }
                catch (Exception ex)
                {
                    // Every failure is rethrown as a plain Exception with the original kept as
                    // InnerException. A caller that catches SqlException directly will not match
                    // and has to look at InnerException.
                    throw new Exception("Unable to perform DataAccess operation: " + ex.Message, ex);
                }
                finally
                {
                    // Runs after both success and failure. A shared connection on the default
                    // string is not flagged local, so it is left open for the next call.
                    if (isLocalConnection)
                    {
                        _conn.Close();
                        _conn.ConnectionString = String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Fill existing DataSet with results of query.
        /// </summary>
        /// <param name="query"></param>
        /// <param name="timeout"></param>
        /// <param name="ds"></param>
        /// <param name="tableName"></param>
        /// <param name="cmdtype"></param>
        /// <param name="connectionString">Remote DB connection string.</param>
        /// <param name="procParams"></param>
        /// <returns></returns>
        private static object fillDataSet(string query, int timeout, CommandType cmdtype, DataSet ds,
                                          string tableName, string connectionString, params SqlParameter[] procParams)
        {
            // Holds the row count that Fill reports, boxed as object.
            object retVal = null;

            // Works on its own connection for the given string, separate from _conn, and disposes
            // it at the end of the block.
            using (var sqlconn = new SqlConnection(connectionString))
            using (var sqlcmd = new SqlCommand(query, sqlconn))
            {
                if (procParams != null)
                {
                    foreach (var param in procParams)
                    {
                        // Only name and value are copied, so the type is inferred from the value
                        // and Direction stays input. A null value is sent as DBNull.Value.
                        sqlcmd.Parameters.Add(new SqlParameter(param.ParameterName, param.Value??DBNull.Value));

                        // The caller's own parameter is also changed from null to DBNull.Value, so
                        // the passed array is modified by this call.
                        if (param.Value == null)
                        {
                            param.Value = DBNull.Value;
                        }
                    }
                }
                sqlcmd.CommandType = cmdtype;
                sqlcmd.CommandTimeout = timeout;
                
                if (sqlconn.State != ConnectionState.Open)
                    sqlconn.Open();

                using (var sda = new SqlDataAdapter(sqlcmd))
                    try
                    {
                        // Fill adds rows to the named table of the caller's DataSet and creates
                        // that table when it does not exist.
                        retVal = sda.Fill(ds, tableName);
                    }
                    catch(Exception ex)
                    {
                        throw new Exception("Unable to perform DataAccess operation: " + ex.Message, ex);
                    }
                    finally
                    {
                        // Clearing detaches the copied parameters from the command before it is
                        // disposed.
                        sqlcmd.Parameters.Clear();
                    }
            }

            return retVal;
        }

        /// <summary>
        /// Follows the same steps as fillDataSet, but Fill loads rows into the caller's DataTable,
        /// and the row count it reports is returned boxed as object.
        /// </summary>
        private static object fillDataTable(string query, int timeout, CommandType cmdtype, DataTable dt,
                                         string connectionString, params SqlParameter[] procParams)
        {
            object retVal = null;

            using (var sqlconn = new SqlConnection(connectionString))
            using (var sqlcmd = new SqlCommand(query, sqlconn))
            {
                if (procParams != null)
                {
                    foreach (var param in procParams)
                    {
                        // Null values are sent as DBNull.Value, and the caller's null parameters
                        // are rewritten to DBNull.Value as well.
                        sqlcmd.Parameters.Add(new SqlParameter(param.ParameterName, param.Value??DBNull.Value));
                        if (param.Value == null)
                        {
                            param.Value = DBNull.Value;
                        }
                    }
                }
                sqlcmd.CommandType = cmdtype;
                sqlcmd.CommandTimeout = timeout;

                if (sqlconn.State != ConnectionState.Open)
                    sqlconn.Open();

                using (var sda = new SqlDataAdapter(sqlcmd))
                    try
                    {
                        retVal = sda.Fill(dt);
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Unable to perform DataAccess operation: " + ex.Message, ex);
                    }
                    finally
                    {
                        sqlcmd.Parameters.Clear();
                    }
            }

            return retVal;
        }

        /// <summary>
        /// 执行存储过程并返回DataSet
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteStoredProcedure(string name, params SqlParameter[] procParams)
        {
            // Default-string form; the overload below adds the 900-second timeout.
            return ExecuteStoredProcedure(name, _connectionString, procParams);
        }

        /// <summary>
        /// 执行存储过程并返回DataSet
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="connectionString">指定服务器连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteStoredProcedure(string name, string connectionString, params SqlParameter[] procParams)
        {
            // CommandTimeout is in seconds, so 900 gives a procedure fifteen minutes before the
            // call fails.
            const int timeout = 900;
            return (DataSet)execute(name, SQLQueryType.Select, timeout, CommandType.StoredProcedure, connectionString, procParams);
        }

        /// <summary>
        /// 执行存储过程并返回DataSet
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteStoredProcedure(string name, int timeout, params SqlParameter[] procParams)
        {
            return ExecuteStoredProcedure(name, timeout, _connectionString, procParams);
        }

        /// <summary>
        /// 执行存储过程并返回DataSet
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="connectionString">指定服务器连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteStoredProcedure(string name, int timeout, string connectionString,
                                                     params SqlParameter[] procParams)
        {
            return (DataSet)execute(name, SQLQueryType.Select, timeout, CommandType.StoredProcedure, connectionString, procParams);
        }

        /// <summary>
        /// 执行存储过程并返回DataSet
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteStoredProcedureInNewConnection(string name, int timeout, params SqlParameter[] procParams)
        {
            // Leaves _conn untouched and opens a connection on the current default string just for
            // this call.
            DataSet ds = null;
            using(var conn = new SqlConnection(_connectionString))
            using (var command = new SqlCommand(name, conn))
            {
                // Command must be stored procedure
                
                try
                {
                    // The copies carry name, type, size and value but not Direction, so every
                    // parameter goes in as input and no output values come back.
                    if (procParams != null)
                        foreach (var param in procParams)
                            command.Parameters.Add(new SqlParameter(param.ParameterName, param.SqlDbType, param.Size)
                                                   {
                                                       Value = param.Value
                                                   });

                    command.CommandType = CommandType.StoredProcedure;
                    command.CommandTimeout = timeout;

                    conn.Open();

                    using (var sda = new SqlDataAdapter(command))
                    {
                        ds = new DataSet {RemotingFormat = SerializationFormat.Binary};
                        sda.Fill(ds);
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to perform DataAccess operation: " + ex.Message, ex);
                }
                finally
                {
                    conn.Close();
                }
            }
            return ds;
        }

        /// <summary>
        /// 执行存储过程并返回首行首列的值
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <returns></returns>
        public static object ExecuteScalarStoredProcedure(string name)
        {
            // Passing null as the whole params array gives execute a null array, so the command
            // has no parameters.
            return ExecuteScalarStoredProcedure(name, _connectionString, null);
        }

        /// <summary>
        /// 执行存储过程并返回首行首列的值
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="connectionString">连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns></returns>
        public static object ExecuteScalarStoredProcedure(string name, string connectionString, params SqlParameter[] procParams)
        {
            const int timeout = 900;
            // The raw scalar object is returned, and callers decide how to convert null or DBNull.
            return execute(name, SQLQueryType.Scalar, timeout, CommandType.StoredProcedure, connectionString, procParams);
        }

        /// <summary>
        /// 执行存储过程并返回首行首列的值
        /// </summary>
        /// <param name="name"></param>
        /// <param name="procParams"></param>
        /// <returns></returns>
        public static object ExecuteScalarStoredProcedure(string name, params SqlParameter[] procParams)
        {
            return ExecuteScalarStoredProcedure(name, _connectionString, procParams);
        }

        /// <summary>
        /// Executes stored procedures.
        /// </summary>
        /// <param name="name">存储过程名</param>
        /// <param name="procParams">存储过程参数</param>
        public static void ExecuteNonQueryStoredProcedure(string name, params SqlParameter[] procParams)
        {
            // The parameter collection that execute returns is dropped;
            // ExecuteNonQueryStoredProcedureWithOutput is the overload that hands it back.
            ExecuteNonQueryStoredProcedure(name, _connectionString, procParams);
        }


        /// <summary>
        /// Executes stored procedures.
        /// </summary>
        /// <param name="name">a stored procedure name.</param>
        public static SqlParameterCollection ExecuteNonQueryStoredProcedureWithOutput(string name, params SqlParameter[] procParams)
        {
            
            SqlParameterCollection outputParams = null;
            // The shared connection is created with the default string if it is missing or has
            // no string set.
            if (_conn == null || String.IsNullOrEmpty(_conn.ConnectionString))
                OpenConnection();
            // The shared connection is opened here if it is closed, and nothing in this method
            // closes it afterwards.
            using (SqlCommand sqlcmd = new SqlCommand(name, _conn))
            {
                try
                {
                    if (procParams != null)
                        foreach (var param in procParams)
                        {
                            // Direction is copied, so parameters the caller marked as output
                            // become output parameters on the command.
                            var p = new SqlParameter(param.ParameterName, param.SqlDbType, param.Size)
                            {
                                Value = param.Value,
                                Direction = param.Direction
                            };
                            sqlcmd.Parameters.Add(p);
                        }
                    sqlcmd.CommandType = CommandType.StoredProcedure;
                    sqlcmd.CommandTimeout = 900;

                    if (_conn.State != ConnectionState.Open)
                        _conn.Open();

                    sqlcmd.ExecuteNonQuery();
                    // Output values are read from this collection, not from the caller's parameter
                    // objects, which were copied rather than added.
                    outputParams = sqlcmd.Parameters;
                }
                catch (Exception ex)
                {
                    throw new Exception("Unable to perform DataAccess operation: " + ex.Message, ex);
                }
            }
            return outputParams;
            
        }

        /// <summary>
        /// Executes stored procedures and returns nothing.
        /// </summary>
        /// <param name="name">a stored procedure name.</param>
        /// <param name="connectionString">RemoteSQLServer.</param>
        /// <param name="procParams"></param>
        public static void ExecuteNonQueryStoredProcedure(string name, string connectionString, params SqlParameter[] procParams)
        {
            const int timeout = 900;
            execute(name, SQLQueryType.NonQuery, timeout, CommandType.StoredProcedure, connectionString, procParams);
        }

        /// <summary>
        /// Executes stored procedures and returns nothing.
        /// </summary>
        /// <param name="name">a stored procedure name.</param>
        /// <param name="timeout"></param> 
        /// <param name="procParams"></param> 
        public static void ExecuteNonQueryStoredProcedure(string name, int timeout, params SqlParameter[] procParams)
        {
            // Same as the overload above, but it uses the caller's timeout in seconds on the
            // default string.
            execute(name, SQLQueryType.NonQuery, timeout, CommandType.StoredProcedure, _connectionString, procParams);
        }

        /// <summary>
        /// 执行查询语句并返回DataSet
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteQuery(string name)
        {
            return ExecuteQuery(name, _connectionString, null);
        }

        /// <summary>
        /// 执行查询语句并返回DataSet
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="connectionString">远程数据库服务器连接字符串</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteQuery(string name, string connectionString)
        {
            DataSet resultDataSet;

            // The shared _conn is replaced by a connection on the given string and opened before
            // the inner overload runs through execute on it. When that string equals the default,
            // execute uses the open connection without reconnecting.
            using (_conn = new SqlConnection(connectionString))
            {
                _conn.Open();
                resultDataSet = ExecuteQuery(name, connectionString, null);
                _conn.Close();
            }
            return resultDataSet;
        }

        /// <summary>
        /// 执行查询语句并返回DataSet
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteQuery(string name, params SqlParameter[] procParams)
        {
            return ExecuteQuery(name, _connectionString, procParams);
        }

        /// <summary>
        /// 执行查询语句并返回DataSet
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="connectionString">远程数据库服务器连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteQuery(string name, string connectionString, params SqlParameter[] procParams)
        {
            const int timeout = 900;
            // CommandType.Text runs name as SQL text, and procParams bind to the @names used in
            // that text.
            return (DataSet)execute(name, SQLQueryType.Select, timeout, CommandType.Text, connectionString, procParams);
        }

        /// <summary>
        /// 执行查询语句并返回DataSet
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteQuery(string name, int timeout, params SqlParameter[] procParams)
        {
            // Caller-chosen timeout in seconds, on the default string.
            return (DataSet)execute(name, SQLQueryType.Select, timeout, CommandType.Text, _connectionString, procParams);
        }

        /// <summary>
        /// 执行查询语句并返回DataSet
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="timeout">连接超时</param>
        /// <param name="connectionString">远程数据库服务器连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns>DataSet</returns>
        public static DataSet ExecuteQuery(string name, int timeout, string connectionString, params SqlParameter[] procParams)
        {
            return (DataSet)execute(name, SQLQueryType.Select, timeout, CommandType.Text, connectionString, procParams);
        }

        /// <summary>
        /// 执行查询语句并返回首行首列的值
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <returns>首行首列的值</returns>
        public static object ExecuteScalarQuery(string name)
        {
            return ExecuteScalarQuery(name, _connectionString);
        }

        /// <summary>
        /// 执行查询语句并返回首行首列的值
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="connectionString">远程数据库服务器连接字符串</param>
        /// <returns>首行首列的值</returns>
        public static object ExecuteScalarQuery(string name, string connectionString)
        {
            // Passes a null params array, so the text runs with no parameters.
            return ExecuteScalarQuery(name, connectionString, null);
        }

        /// <summary>
        /// 执行查询语句并返回首行首列的值
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="procParams">参数</param>
        /// <returns>首行首列的值</returns>
        public static object ExecuteScalarQuery(string name, params SqlParameter[] procParams)
        {
            return ExecuteScalarQuery(name, _connectionString, procParams);
        }

        /// <summary>
        /// 执行查询语句并返回首行首列的值
        /// </summary>
        /// <param name="name">查询语句</param>
        /// <param name="connectionString">远程数据库服务器连接字符串</param>
        /// <param name="procParams">参数</param>
        /// <returns>首行首列的值</returns>
        public static object ExecuteScalarQuery(string name, string connectionString, params SqlParameter[] procParams)
        {
            const int timeout = 900;
            // Returns the first column of the first row of the text's first result set, or null
            // when it yields no rows.
            return execute(name, SQLQueryType.Scalar, timeout, CommandType.Text, connectionString, procParams);
        }

        /// <summary>
        /// 执行sql语句，非查询语句
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="procParams">参数</param>
        public static void ExecuteNonQuery(string sql, params SqlParameter[] procParams)
        {
            ExecuteNonQuery(sql, _connectionString, procParams);
        }

        /// <summary>
        /// 执行sql语句，非查询语句
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <param name="connectionString">远程数据库服务器连接字符串</param>
        /// <param name="procParams">参数</param>
        public static void ExecuteNonQuery(string sql, string connectionString, params SqlParameter[] procParams)
        {
            const int timeout = 900;
            // The affected-row count is not returned, and the parameter collection from execute is
            // dropped as well.
            execute(sql, SQLQueryType.NonQuery, timeout, CommandType.Text, connectionString, procParams);
        }

        #endregion

    }
}
